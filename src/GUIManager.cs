/*
 * Drives the menu and match screens by index into the Panels and SelectedHighlights arrays, mostly
 * by playing named Animation clips rather than toggling objects. currentPanel records which tab is
 * shown. Each tab method returns early if its tab is already current, plays the out clip on the
 * current tab, then plays the in clip on its own. The top bar (Panels[5]) and left bar
 * (Panels[12]) are moved through bool-guarded helpers so a fade clip never replays. Match screens
 * follow MatchingPanel, then BackMenuMatch with StartMatchPanels, then GoalPanel per goal, then
 * EndMatchPanel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUIManager : MonoBehaviour
{
    //1 - OVERALL
    public static GUIManager instance;
    private CustomizationManager customizationManager;
    private NetworkManager networkManager;

    public GameObject[] Panels;
    public GameObject[] SelectedHighlights;
    public Text Cur1Label;
    public Text Cur2Label;
    public Text TropLabel;
    public Text NickLabel;
    public Text MailLabel;

    public Text EmailWarning;
    public Text NickMatchLabel;

    public Text PlayerFoundNick;
    public Text PlayerFoundEmail;
    public Text PlayerFoundTrop;
    public string PlayerFoundUniq;

    public Text SearchFriendInput;
    public Text SearchWarning;
    public List<string> friendUniqs = new List<string>();
    public List<GameObject> friendObjects = new List<GameObject>();
    public GameObject FriendsParentContent;
    public GameObject FriendType0Prefab;
    public GameObject FriendType1Prefab;
    public GameObject FriendType2Prefab;
    public GameObject FriendType3Prefab;

    public Text PurchaseWarning;
    public Text PurchaseSuccess;
    public GameObject[] MarketPurchaseScrollViews;

    public Text PlayerMenuPlayerName;
    public Text PlayerMenuPlayerLevel;
    public Text PlayerMenuPlayerSkills;
    public List<string> ProductIDs;
    public List<string> ProductLevels;
    public GameObject[] PlayerMenuButtons;
    public Text[] PlayerMenuPriceLabel;
    public GameObject[] UpgradeCharacterButtons;
    public Text[] SkillUpgradePriceLabel;

    public Button[] Skill1Buttons;
    public Button[] Skill2Buttons;
    public Button[] Skill3Buttons;
    public GameObject[] SkillButtonImages;
    public Image[] SelectedSkillsImages;
    public Text SkillMenuPlayerName;
    public Text SkillMenuPlayerLevel;
    public GameObject[] SkillScrollViews;

    public Transform CharacterTransformSkillMenu;

    public GameObject[] CustomCharacterButtons;
    public Text[] CustomCharacterPriceLabel;
    public Transform CharacterTransformCustomMenu;
    public GameObject[] CustomScrollViews;

    public Text MatchingSearchingLabel;
    public Transform CharacterTransformMatchingHome;
    public Transform CharacterTransformMatchingAway;
    public Text PlayerHomeNickLabel;
    public Text PlayerAwayNickLabel;
    public GameObject SearchingOpponentObject;
    public Text ScoreLabel;
    public Text TimerLabel;
    public Text StartMatchPlayerHomeNickLabel;
    public Text StartMatchPlayerAwayNickLabel;
    public Text EndMatchPlayerHomeNickLabel;
    public Text EndMatchPlayerAwayNickLabel;
    public Text EndMatchPlayerHomeScoreLabel;
    public Text EndMatchPlayerAwayScoreLabel;
    public Text EndMatchTropLabel;
    public Text EndMatchGemLabel;

    public Text PlayerInviteNick;
    public Text PlayerInviteEmail;
    public Text PlayerInviteTrop;

    public GameObject JoystickObject;

    /// <summary>
    /// Starts at 2, so the first DisablePanel call fades out the match tab. Any value stored here
    /// must be a valid index into both Panels and SelectedHighlights.
    /// </summary>
    public int currentPanel = 2;
    /// <summary>
    /// Mirrors whether the top bar was last faded in, so the enable and disable helpers skip
    /// repeats.
    /// </summary>
    private bool upperPanel = false;
    private bool leftPanel = true;

    /// <summary>
    /// Panels[7] and Panels[8] start active. These are the objects that DisableNameSelection and
    /// Loading later switch off.
    /// </summary>
    private void Awake()
    {
        instance = this;
        Panels[7].SetActive(true);
        Panels[8].SetActive(true);
    }

    /// <summary>
    /// Both managers' instances are read here rather than in Awake, so their own Awake has already
    /// assigned them.
    /// </summary>
    private void Start()
    {
        customizationManager = CustomizationManager.instance;
        networkManager = NetworkManager.instance;
    }

    public void MainMenuPlayer()
    {
        if (currentPanel == 0)
            return;
        // Fades out the tab being left before currentPanel is overwritten, because DisablePanel
        // reads the old index.
        DisablePanel(currentPanel);
        customizationManager.LoadSelectedTextures();
        Panels[0].GetComponent<Animation>().Play("PanelIn");
        SelectedHighlights[0].GetComponent<Animation>().Play("ImageFadeIn");
        currentPanel = 0;
        UpperPanelEnable();
        customizationManager.PlayerMenuPreviewCharacter(customizationManager.CharSelected);
    }

    public void MainMenuSkills()
    {
        if (currentPanel == 1)
            return;
        DisablePanel(currentPanel);
        // currentPanel is updated before LoadSkillMenu runs.
        currentPanel = 1;
        customizationManager.LoadSkillMenu();
        Panels[1].GetComponent<Animation>().Play("PanelIn");
        SelectedHighlights[1].GetComponent<Animation>().Play("ImageFadeIn");
        UpperPanelEnable();
    }

    public void MainMenuMatch()
    {
        if (currentPanel == 2)
            return;
        DisablePanel(currentPanel);
        Panels[2].GetComponent<Animation>().Play("PanelIn");
        SelectedHighlights[2].GetComponent<Animation>().Play("ImageFadeIn");
        currentPanel = 2;
        UpperPanelDisable();
    }

    public void MainMenuShop()
    {
        if (currentPanel == 3)
            return;
        DisablePanel(currentPanel);
        Panels[3].GetComponent<Animation>().Play("PanelIn");
        SelectedHighlights[3].GetComponent<Animation>().Play("ImageFadeIn");
        currentPanel = 3;
        UpperPanelEnable();
    }

    public void MainMenuSocial()
    {
        if (currentPanel == 4)
            return;
        // Clearing socialRequested before UpdateSocial lets the social data be requested again
        // each time this tab opens.
        networkManager.socialRequested = false;
        networkManager.UpdateSocial();
        DisablePanel(currentPanel);
        Panels[4].GetComponent<Animation>().Play("PanelIn");
        SelectedHighlights[4].GetComponent<Animation>().Play("ImageFadeIn");
        currentPanel = 4;
        UpperPanelDisable();
    }

    public void MainMenuCustom()
    {
        if (currentPanel == 6)
            return;
        DisablePanel(currentPanel);
        currentPanel = 6;
        customizationManager.LoadCustomMenu();
        Panels[6].GetComponent<Animation>().Play("PanelIn");
        SelectedHighlights[6].GetComponent<Animation>().Play("ImageFadeIn");
        currentPanel = 6;
        UpperPanelEnable();
    }

    public void MatchingPanel(bool fromSocial)
    {
        if (currentPanel == 11)
            return;
        // Removes only children that carry CharacterCustomize, walking from the last child to the
        // first, so any other children of the anchor stay. Destroy takes effect at the end of the
        // frame, so the new model is added alongside the old ones until then.
        for (int i = CharacterTransformMatchingHome.childCount - 1; i >= 0; i--)
        {
            Transform child = CharacterTransformMatchingHome.GetChild(i);
            if (child.GetComponent<CharacterCustomize>())
                Destroy(child.gameObject);
        }

        customizationManager.LoadSelectedTextures();
        // Spawns a copy of the player's selected character under the home anchor and zeroes its
        // local position so it sits exactly on the anchor.
        GameObject character = Instantiate(customizationManager.CharactersCustomizePlayerMenu[customizationManager.CharSelected].gameObject, CharacterTransformMatchingHome);
        character.SetActive(true);
        character.transform.localPosition = Vector3.zero;

        // An invite from the social tab already has an opponent, so the away anchor is shown and
        // the searching indicator is hidden. Otherwise the indicator shows and the away anchor
        // stays hidden.
        if (fromSocial)
        {
            SearchingOpponentObject.SetActive(false);
            CharacterTransformMatchingAway.gameObject.SetActive(true);
        }
        else
        {
            SearchingOpponentObject.SetActive(true);
            CharacterTransformMatchingAway.gameObject.SetActive(false);
        }

        // The previous tab is faded out and both bars are hidden before panel 11 takes over the
        // screen.
        DisablePanel(currentPanel);
        LeftPanelDisable();
        UpperPanelDisable();
        currentPanel = 11;
        // Panel 11 is activated before its clip plays.
        Panels[11].SetActive(true);
        Panels[11].GetComponent<Animation>().Play("PanelMatchingIn");
    }

    public void Loading(bool enable)
    {
        Panels[8].SetActive(enable);
    }

    public void DisableNameSelection()
    {
        Panels[7].SetActive(false);
    }

    /// <summary>
    /// Requires SelectedHighlights to have an entry at every index that currentPanel can hold when
    /// this is called.
    /// </summary>
    private void DisablePanel(int panelKey)
    {
        Panels[panelKey].GetComponent<Animation>().Play("PanelOut");
        SelectedHighlights[panelKey].GetComponent<Animation>().Play("ImageFadeOut");
    }

    private void UpperPanelEnable()
    {
        if (upperPanel)
            return;
        Panels[5].GetComponent<Animation>().Play("PanelFadeIn");
        upperPanel = true;
    }

    private void UpperPanelDisable()
    {
        if (!upperPanel)
            return;
        Panels[5].GetComponent<Animation>().Play("PanelFadeOut");
        upperPanel = false;
    }

    private void LeftPanelEnable()
    {
        if (leftPanel)
            return;
        Panels[12].GetComponent<Animation>().Play("MenuLeftIn");
        leftPanel = true;
    }

    private void LeftPanelDisable()
    {
        if (!leftPanel)
            return;
        Panels[12].GetComponent<Animation>().Play("MenuLeftOut");
        leftPanel = false;
    }

    /// <summary>
    /// Showing activates Panels[10] before its in clip plays. Hiding only plays the out clip and
    /// leaves the object active.
    /// </summary>
    public void PanelFriendFounded(bool enable)
    {
        if(enable)
        {
            Panels[10].SetActive(true);
            Panels[10].GetComponent<Animation>().Play("PanelPlayerFoundedIn");
        }
        else
        {
            Panels[10].GetComponent<Animation>().Play("PanelPlayerFoundedOut");

        }
    }

    /// <summary>
    /// Returns from the matching panel to the match tab. currentPanel is set directly to 2 without
    /// calling DisablePanel, so panel 11 is faded out here instead.
    /// </summary>
    public void BackMenuMatch()
    {
        LeftPanelEnable();
        Panels[11].GetComponent <Animation>().Play("PanelMatchingOut");
        Panels[2].GetComponent<Animation>().Play("PanelIn");
        SelectedHighlights[2].GetComponent<Animation>().Play("ImageFadeIn");
        currentPanel = 2;
    }

    public void StartMatchPanels()
    {
        // The coroutine is started by its method name as a string, so renaming StartMatchCoroutine
        // would silently stop it running.
        StartCoroutine("StartMatchCoroutine");
    }

    /// <summary>
    /// Staggers the in-match HUD. At 0 s the goal panel is hidden and the intro plays, at 1.4 s the
    /// buttons and score slide in, at 1.9 s Panels[13] is activated, and at 2.4 s the joystick
    /// named "Joystick" is reset.
    /// </summary>
    IEnumerator StartMatchCoroutine()
    {
        Panels[17].SetActive(false);
        Panels[16].GetComponent<Animation>().Play("PanelIntroIn");
        yield return new WaitForSeconds(1.4f);
        Panels[14].GetComponent<Animation>().Play("PanelButtonsIn");
        Panels[15].GetComponent<Animation>().Play("PanelScoreIn");
        yield return new WaitForSeconds(.5f);
        Panels[13].SetActive(true);
        yield return new WaitForSeconds(.5f);
        UltimateJoystick.GetJoystick("Joystick").ResetJoystick();
    }

    /// <summary>
    /// Panels[17] stays active after its clip until StartMatchCoroutine deactivates it at the next
    /// match start.
    /// </summary>
    public void GoalPanel()
    {
        Panels[17].SetActive(true);
        Panels[17].GetComponent<Animation>().Play("PanelGoalIn");
    }


    /// <summary>
    /// Resets the joystick first, before Panels[13] is deactivated, then swaps the HUD out for the
    /// end-of-match panel.
    /// </summary>
    public void EndMatchPanel()
    {
        UltimateJoystick.GetJoystick("Joystick").ResetJoystick();
        Panels[14].GetComponent<Animation>().Play("PanelButtonsOut");
        Panels[15].GetComponent<Animation>().Play("PanelScoreOut");
        Panels[13].SetActive(false);
        Panels[18].SetActive(true);
        Panels[18].GetComponent<Animation>().Play("PanelEndMatchIn");
    }

    /// <summary>
    /// Uses the same in and out clips as PanelFriendFounded, applied to Panels[19]. Hiding likewise
    /// leaves the object active.
    /// </summary>
    public void PanelInviteMatch(bool enable)
    {
        if (enable)
        {
            Panels[19].SetActive(true);
            Panels[19].GetComponent<Animation>().Play("PanelPlayerFoundedIn");
        }
        else
        {
            Panels[19].GetComponent<Animation>().Play("PanelPlayerFoundedOut");

        }
    }
}
