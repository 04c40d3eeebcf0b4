/*
 * Drives the character, skill and outfit menus: it shows one menu character at a time, prices
 * unlocks and upgrades, and passes purchases to NetworkManager. CharSelected, UnifSelected and
 * BootSelected hold the saved choices, while CharPreviewID and the current*Preview fields hold
 * what is being looked at, so UnlockCharacter and UnlockProduct buy whatever was last previewed.
 * LoadSkillMenu and LoadCustomMenu rebuild their panel from scratch, replace a cloned character
 * under a GUIManager transform, and return early unless their panel is current. The GUIManager and
 * NetworkManager references are fetched in Start, so the menu methods rely on Start having run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CustomizationManager : MonoBehaviour
{
	//-----------------------------------------Sharing--------------------
	public static CustomizationManager instance;

	//-----------------------------------------Players Selection------------------------------------
	public CharacterCustomize[] CharactersCustomizePlayerMenu;
	/// <summary>
	/// The character whose skills and looks are edited. PlayerMenuPreviewCharacter, LoadSkillMenu
	/// and LoadCustomMenu reassign it from CharSelected, never from the previewed ID.
	/// </summary>
	public CharacterCustomize SelectedPlayer;
	/// <summary>
	/// The clone built by LoadCustomMenu. PreviewUniform and PreviewBoots retexture it, so they
	/// need LoadCustomMenu to have run first.
	/// </summary>
	public CharacterCustomize CustomPlayer;
	/// <summary>
	/// Index into CharactersCustomizePlayerMenu of the character on show in the player menu, which
	/// may differ from CharSelected.
	/// </summary>
	public int CharPreviewID;

	//-----------------------------------------Player Customization-----------------------------------
	public int CharSelected;
	/// <summary>
	/// One slot index per skill row, read in order A, B and C by the selected-skill images. Each
	/// must be a valid index into that row's set array.
	/// </summary>
	public List<int> SkillSelected;
	public int UnifSelected;
	public int BootSelected;

	/// <summary>
	/// Indexed by uniform ID, in step with UnifPrices and UnifCurrencies. The boot arrays pair up
	/// the same way by boot ID.
	/// </summary>
	public Texture[] UnifTextures;
	public Texture[] BootTextures;
	public int[] UnifPrices;
	public int[] BootPrices;
	public string[] UnifCurrencies;
	public string[] BootCurrencies;

	/// <summary>
	/// Product ID, price and currency of the last previewed uniform or boots. Each preview
	/// overwrites them, and UnlockProduct sends them.
	/// </summary>
	public string currentProductPreview;
	public int currentPricePreview;
	public string currentCurrencyPreview;

	//------------------------------------  Player vs Player   ---------------------------------
	public int OpponentChar;
	public int OpponentUnif;
	public int OpponentBoot;

	private GUIManager guiManager;
	private NetworkManager networkManager;

	/// <summary>
	/// Sets the singleton in Awake so other scripts can read it from their Start.
	/// </summary>
	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		guiManager = GUIManager.instance;
		networkManager = NetworkManager.instance;
	}

	public void PlayerMenuPreviewCharacter(int charID)
	{
		// Previewing does not change the selection: SelectedPlayer is reset to the selected
		// character, not to charID.
		SelectedPlayer = CharactersCustomizePlayerMenu[CharSelected];
		// Hide every menu character before enabling the new one, so only one is visible.
		DisableCharactersPlayersMenu();
		CharactersCustomizePlayerMenu[charID].gameObject.SetActive(true);
		CharPreviewID = charID;

		// Refresh the level first, because the button choice and the labels below both read
		// PlayerLevel.
		CharactersCustomizePlayerMenu[charID].UpdatePlayerLevel();

		// Button 0 shows when the character has a level above zero or is entry 0. Otherwise the
		// unlock button for its currency shows: button 1 for c1 and button 2 for any other value.
		if (CharactersCustomizePlayerMenu[charID].PlayerLevel > 0 || charID == 0)
        {
			guiManager.PlayerMenuButtons[0].SetActive(true);
			guiManager.PlayerMenuButtons[1].SetActive(false);
			guiManager.PlayerMenuButtons[2].SetActive(false);
		}
		else
        {
			guiManager.PlayerMenuButtons[0].SetActive(false);
			
			if (CharactersCustomizePlayerMenu[charID].PlayerCurrency == "c1")
            {
				guiManager.PlayerMenuButtons[1].SetActive(true);
				guiManager.PlayerMenuButtons[2].SetActive(false);
			}
			else
			{
				guiManager.PlayerMenuButtons[1].SetActive(false);
				guiManager.PlayerMenuButtons[2].SetActive(true);
			}
		}
		
		UpdatePlayerMenuLabels();
	}

	private void DisableCharactersPlayersMenu()
	{
		for (int i = 0; i < CharactersCustomizePlayerMenu.Length; i++)
        {
			CharactersCustomizePlayerMenu[i].gameObject.SetActive(false);
		}
	}

	private void UpdatePlayerMenuLabels()
    {
		guiManager.PlayerMenuPlayerName.text = CharactersCustomizePlayerMenu[CharPreviewID].PlayerName;

		// A stored level of 0 is shown as Level 1.
		int level = CharactersCustomizePlayerMenu[CharPreviewID].PlayerLevel != 0 ? CharactersCustomizePlayerMenu[CharPreviewID].PlayerLevel : 1;

		guiManager.PlayerMenuPlayerLevel.text = "Level " + level;
		guiManager.PlayerMenuPlayerSkills.text = CharactersCustomizePlayerMenu[CharPreviewID].PlayerSkill1 + "\n" +
												 CharactersCustomizePlayerMenu[CharPreviewID].PlayerSkill2 + "\n" +
												 CharactersCustomizePlayerMenu[CharPreviewID].PlayerSkill3 + "\n" +
												 CharactersCustomizePlayerMenu[CharPreviewID].PlayerSkill4;

		// Both price labels get the same base price, with no level multiplier.
		guiManager.PlayerMenuPriceLabel[0].text = CharactersCustomizePlayerMenu[CharPreviewID].PlayerPrice.ToString();
		guiManager.PlayerMenuPriceLabel[1].text = CharactersCustomizePlayerMenu[CharPreviewID].PlayerPrice.ToString();
	}

	public void UnlockCharacter()
	{
		// The product ID is char plus the preview index, for example char3, sent with the value 1
		// and the character's base price and currency.
		networkManager.UnlockProduct("char" + CharPreviewID.ToString(), 1, CharactersCustomizePlayerMenu[CharPreviewID].PlayerPrice,
																		   CharactersCustomizePlayerMenu[CharPreviewID].PlayerCurrency);
	}

	public void LoadSkillMenu()
	{
		// Only rebuilds while panel 1 is current.
		if (guiManager.currentPanel != 1) { return; }

		LoadSelectedTextures();

		guiManager.SkillScrollViews[0].SetActive(true);
		guiManager.SkillScrollViews[1].SetActive(true);
		guiManager.SkillScrollViews[2].SetActive(true);

		// Re-read the selection and refresh its level, because the price, labels and button states
		// below all depend on it.
		SelectedPlayer = CharactersCustomizePlayerMenu[CharSelected];
		SelectedPlayer.UpdatePlayerLevel();

		// Currency c1 shows upgrade button 0, and any other currency shows button 1.
		if (SelectedPlayer.PlayerCurrency == "c1")
		{
			guiManager.UpgradeCharacterButtons[0].SetActive(true);
			guiManager.UpgradeCharacterButtons[1].SetActive(false);
		}
		else
		{
			guiManager.UpgradeCharacterButtons[0].SetActive(false);
			guiManager.UpgradeCharacterButtons[1].SetActive(true);
		}

		// The table is indexed by the level itself, not by level minus 1. Level 0 and level 1 both
		// read index 1, giving a multiplier of 2, and level 10 reads the last entry.
		int[] LevelMultipliers = new int[] {1, 2, 4, 6, 10, 14, 16, 20, 24, 30 };
		int LevelMultiplier = LevelMultipliers[Mathf.Min(SelectedPlayer.PlayerLevel != 0 ? SelectedPlayer.PlayerLevel : 1, LevelMultipliers.Length - 1)];
		// For example, a base price of 100 at level 3 reads index 3, multiplier 6, giving 600.
		int FinalPrice = SelectedPlayer.PlayerPrice * LevelMultiplier;

		// UpgradeCharacter later parses label 1 back as the price it sends, so this text must stay
		// a plain integer.
		guiManager.SkillUpgradePriceLabel[0].text = FinalPrice.ToString();
		guiManager.SkillUpgradePriceLabel[1].text = FinalPrice.ToString();

		guiManager.SkillMenuPlayerName.text = SelectedPlayer.PlayerName;
		int level = SelectedPlayer.PlayerLevel != 0 ? SelectedPlayer.PlayerLevel : 1;
		guiManager.SkillMenuPlayerLevel.text = "Level " + level;

		// Each level enables a prefix of the five buttons in each row. Row 1 gains its later slots
		// at levels 2, 3, 5 and 8, row 2 at 2, 4, 6 and 9, and row 3 at 3, 4, 7 and 10. The
		// enabled count therefore runs 3, 5, 7, 9, 10 and on up to 15 at level 10. A level outside
		// 1 to 10 matches no branch and leaves the buttons as they were.
		if (level == 1)
        {
			guiManager.Skill1Buttons[0].interactable = true;
			guiManager.Skill1Buttons[1].interactable = false;
			guiManager.Skill1Buttons[2].interactable = false;
			guiManager.Skill1Buttons[3].interactable = false;
			guiManager.Skill1Buttons[4].interactable = false;

			guiManager.Skill2Buttons[0].interactable = true;
			guiManager.Skill2Buttons[1].interactable = false;
			guiManager.Skill2Buttons[2].interactable = false;
			guiManager.Skill2Buttons[3].interactable = false;
			guiManager.Skill2Buttons[4].interactable = false;

			guiManager.Skill3Buttons[0].interactable = true;
			guiManager.Skill3Buttons[1].interactable = false;
			guiManager.Skill3Buttons[2].interactable = false;
			guiManager.Skill3Buttons[3].interactable = false;
			guiManager.Skill3Buttons[4].interactable = false;
		}
			
		
		if (level == 2)
		{
			guiManager.Skill1Buttons[0].interactable = true;
			guiManager.Skill1Buttons[1].interactable = true;
			guiManager.Skill1Buttons[2].interactable = false;
			guiManager.Skill1Buttons[3].interactable = false;
			guiManager.Skill1Buttons[4].interactable = false;

			guiManager.Skill2Buttons[0].interactable = true;
			guiManager.Skill2Buttons[1].interactable = true;
			guiManager.Skill2Buttons[2].interactable = false;
			guiManager.Skill2Buttons[3].interactable = false;
			guiManager.Skill2Buttons[4].interactable = false;

			guiManager.Skill3Buttons[0].interactable = true;
			guiManager.Skill3Buttons[1].interactable = false;
			guiManager.Skill3Buttons[2].interactable = false;
			guiManager.Skill3Buttons[3].interactable = false;
			guiManager.Skill3Buttons[4].interactable = false;
		}
			

		if (level == 3)
		{
			guiManager.Skill1Buttons[0].interactable = true;
			guiManager.Skill1Buttons[1].interactable = true;
			guiManager.Skill1Buttons[2].interactable = true;
			guiManager.Skill1Buttons[3].interactable = false;
			guiManager.Skill1Buttons[4].interactable = false;

			guiManager.Skill2Buttons[0].interactable = true;
			guiManager.Skill2Buttons[1].interactable = true;
			guiManager.Skill2Buttons[2].interactable = false;
			guiManager.Skill2Buttons[3].interactable = false;
			guiManager.Skill2Buttons[4].interactable = false;

			guiManager.Skill3Buttons[0].interactable = true;
			guiManager.Skill3Buttons[1].interactable = true;
			guiManager.Skill3Buttons[2].interactable = false;
			guiManager.Skill3Buttons[3].interactable = false;
			guiManager.Skill3Buttons[4].interactable = false;
		}
			

		if (level == 4)
		{
			guiManager.Skill1Buttons[0].interactable = true;
			guiManager.Skill1Buttons[1].interactable = true;
			guiManager.Skill1Buttons[2].interactable = true;
			guiManager.Skill1Buttons[3].interactable = false;
			guiManager.Skill1Buttons[4].interactable = false;

			guiManager.Skill2Buttons[0].interactable = true;
			guiManager.Skill2Buttons[1].interactable = true;
			guiManager.Skill2Buttons[2].interactable = true;
			guiManager.Skill2Buttons[3].interactable = false;
			guiManager.Skill2Buttons[4].interactable = false;

			guiManager.Skill3Buttons[0].interactable = true;
			guiManager.Skill3Buttons[1].interactable = true;
			guiManager.Skill3Buttons[2].interactable = true;
			guiManager.Skill3Buttons[3].interactable = false;
			guiManager.Skill3Buttons[4].interactable = false;
		}
			
		if (level == 5)
		{
			guiManager.Skill1Buttons[0].interactable = true;
			guiManager.Skill1Buttons[1].interactable = true;
			guiManager.Skill1Buttons[2].interactable = true;
			guiManager.Skill1Buttons[3].interactable = true;
			guiManager.Skill1Buttons[4].interactable = false;

			guiManager.Skill2Buttons[0].interactable = true;
			guiManager.Skill2Buttons[1].interactable = true;
			guiManager.Skill2Buttons[2].interactable = true;
			guiManager.Skill2Buttons[3].interactable = false;
			guiManager.Skill2Buttons[4].interactable = false;

			guiManager.Skill3Buttons[0].interactable = true;
			guiManager.Skill3Buttons[1].interactable = true;
			guiManager.Skill3Buttons[2].interactable = true;
			guiManager.Skill3Buttons[3].interactable = false;
			guiManager.Skill3Buttons[4].interactable = false;
		}
			
		if (level == 6)
		{
			guiManager.Skill1Buttons[0].interactable = true;
			guiManager.Skill1Buttons[1].interactable = true;
			guiManager.Skill1Buttons[2].interactable = true;
			guiManager.Skill1Buttons[3].interactable = true;
			guiManager.Skill1Buttons[4].interactable = false;

			guiManager.Skill2Buttons[0].interactable = true;
			guiManager.Skill2Buttons[1].interactable = true;
			guiManager.Skill2Buttons[2].interactable = true;
			guiManager.Skill2Buttons[3].interactable = true;
			guiManager.Skill2Buttons[4].interactable = false;

			guiManager.Skill3Buttons[0].interactable = true;
			guiManager.Skill3Buttons[1].interactable = true;
			guiManager.Skill3Buttons[2].interactable = true;
			guiManager.Skill3Buttons[3].interactable = false;
			guiManager.Skill3Buttons[4].interactable = false;
		}
			
		if (level == 7)
		{
			guiManager.Skill1Buttons[0].interactable = true;
			guiManager.Skill1Buttons[1].interactable = true;
			guiManager.Skill1Buttons[2].interactable = true;
			guiManager.Skill1Buttons[3].interactable = true;
			guiManager.Skill1Buttons[4].interactable = false;

			guiManager.Skill2Buttons[0].interactable = true;
			guiManager.Skill2Buttons[1].interactable = true;
			guiManager.Skill2Buttons[2].interactable = true;
			guiManager.Skill2Buttons[3].interactable = true;
			guiManager.Skill2Buttons[4].interactable = false;

			guiManager.Skill3Buttons[0].interactable = true;
			guiManager.Skill3Buttons[1].interactable = true;
			guiManager.Skill3Buttons[2].interactable = true;
			guiManager.Skill3Buttons[3].interactable = true;
			guiManager.Skill3Buttons[4].interactable = false;
		}
			
		if (level == 8)
		{
			guiManager.Skill1Buttons[0].interactable = true;
			guiManager.Skill1Buttons[1].interactable = true;
			guiManager.Skill1Buttons[2].interactable = true;
			guiManager.Skill1Buttons[3].interactable = true;
			guiManager.Skill1Buttons[4].interactable = true;

			guiManager.Skill2Buttons[0].interactable = true;
			guiManager.Skill2Buttons[1].interactable = true;
			guiManager.Skill2Buttons[2].interactable = true;
			guiManager.Skill2Buttons[3].interactable = true;
			guiManager.Skill2Buttons[4].interactable = false;

			guiManager.Skill3Buttons[0].interactable = true;
			guiManager.Skill3Buttons[1].interactable = true;
			guiManager.Skill3Buttons[2].interactable = true;
			guiManager.Skill3Buttons[3].interactable = true;
			guiManager.Skill3Buttons[4].interactable = false;
		}
			
		if (level == 9)
		{
			guiManager.Skill1Buttons[0].interactable = true;
			guiManager.Skill1Buttons[1].interactable = true;
			guiManager.Skill1Buttons[2].interactable = true;
			guiManager.Skill1Buttons[3].interactable = true;
			guiManager.Skill1Buttons[4].interactable = true;

			guiManager.Skill2Buttons[0].interactable = true;
			guiManager.Skill2Buttons[1].interactable = true;
			guiManager.Skill2Buttons[2].interactable = true;
			guiManager.Skill2Buttons[3].interactable = true;
			guiManager.Skill2Buttons[4].interactable = true;

			guiManager.Skill3Buttons[0].interactable = true;
			guiManager.Skill3Buttons[1].interactable = true;
			guiManager.Skill3Buttons[2].interactable = true;
			guiManager.Skill3Buttons[3].interactable = true;
			guiManager.Skill3Buttons[4].interactable = false;
		}
			
		if (level == 10)
		{
			guiManager.Skill1Buttons[0].interactable = true;
			guiManager.Skill1Buttons[1].interactable = true;
			guiManager.Skill1Buttons[2].interactable = true;
			guiManager.Skill1Buttons[3].interactable = true;
			guiManager.Skill1Buttons[4].interactable = true;

			guiManager.Skill2Buttons[0].interactable = true;
			guiManager.Skill2Buttons[1].interactable = true;
			guiManager.Skill2Buttons[2].interactable = true;
			guiManager.Skill2Buttons[3].interactable = true;
			guiManager.Skill2Buttons[4].interactable = true;

			guiManager.Skill3Buttons[0].interactable = true;
			guiManager.Skill3Buttons[1].interactable = true;
			guiManager.Skill3Buttons[2].interactable = true;
			guiManager.Skill3Buttons[3].interactable = true;
			guiManager.Skill3Buttons[4].interactable = true;
		}
			

		// Each of the 15 slots owns three consecutive images, so a slot's image index is the slot
		// times 3 plus its set value, with row B offset by 15 and row C by 30. For example,
		// SkillBSet[2] = 1 gives 21 + 1 = 22. Set values of 0 to 2 keep each index inside its own
		// slot's triple.
		int[] IndexesSelected = new int[]

		{
			SelectedPlayer.SkillASet[0],
			SelectedPlayer.SkillASet[1] + 3,
			SelectedPlayer.SkillASet[2] + 6,
			SelectedPlayer.SkillASet[3] + 9,
			SelectedPlayer.SkillASet[4] + 12,
			SelectedPlayer.SkillBSet[0] + 15,
			SelectedPlayer.SkillBSet[1] + 18,
			SelectedPlayer.SkillBSet[2] + 21,
			SelectedPlayer.SkillBSet[3] + 24,
			SelectedPlayer.SkillBSet[4] + 27,
			SelectedPlayer.SkillCSet[0] + 30,
			SelectedPlayer.SkillCSet[1] + 33,
			SelectedPlayer.SkillCSet[2] + 36,
			SelectedPlayer.SkillCSet[3] + 39,
			SelectedPlayer.SkillCSet[4] + 42
		};

		// Show only the chosen variant image of each slot and hide the rest of the 45.
		for (int i = 0; i < 45; i++)
        {
			if (IndexesSelected.Contains(i))
			{
				guiManager.SkillButtonImages[i].SetActive(true);
			}
			else
			{
				guiManager.SkillButtonImages[i].SetActive(false);
			}
		}

		// Images are looked up as SkillSelected times 3 plus that row's set value at the chosen slot,
		// with rows starting at 0, 15 and 30.
		guiManager.SelectedSkillsImages[0].sprite = guiManager.SkillButtonImages[(SkillSelected[0] * 3) +
																				   SelectedPlayer.SkillASet[SkillSelected[0]]].
																				   GetComponent<Image>().sprite;
		
		// For example, SkillSelected[1] = 4 with SkillBSet[4] = 2 reads image 12 + 2 + 15 = 29.
		guiManager.SelectedSkillsImages[1].sprite = guiManager.SkillButtonImages[(SkillSelected[1] * 3) +
																				   SelectedPlayer.SkillBSet[SkillSelected[1]] + 15].
																				   GetComponentInChildren<Image>().sprite;

		guiManager.SelectedSkillsImages[2].sprite = guiManager.SkillButtonImages[(SkillSelected[2] * 3) +
																				   SelectedPlayer.SkillCSet[SkillSelected[2]] + 30].
																				   GetComponentInChildren<Image>().sprite;

		// Remove the previous preview clone. Destroy is deferred to the end of the frame, and
		// walking backwards keeps the child indexes valid either way.
		for (int i = guiManager.CharacterTransformSkillMenu.childCount - 1; i >= 0; i--)
		{
			Transform child = guiManager.CharacterTransformSkillMenu.GetChild(i);
			Destroy(child.gameObject);
		}

		// The clone copies the source's active state, and DisableCharactersPlayersMenu may have
		// hidden the menu characters, so the clone is activated explicitly.
		GameObject CharacterCopy = Instantiate(SelectedPlayer.gameObject, guiManager.CharacterTransformSkillMenu);
		CharacterCopy.SetActive(true);
	}

	public void UpgradeCharacter()
	{
		// Requests the next level and counts level 0 as 1, so a character at level 0 or 1 asks for
		// level 2.
		int level = SelectedPlayer.PlayerLevel != 0 ? SelectedPlayer.PlayerLevel : 1;
		level++;

		// The price comes from the label that LoadSkillMenu filled, so LoadSkillMenu must have run
		// for this character. int.Parse throws if that text is not an integer.
		networkManager.UpgradeProduct("char" + CharSelected.ToString(), level, int.Parse(guiManager.SkillUpgradePriceLabel[1].text),
																			  CharactersCustomizePlayerMenu[CharSelected].PlayerCurrency);
	}

	public void LoadCustomMenu()
	{
		// Only rebuilds while panel 6 is current.
		if (guiManager.currentPanel != 6) { return; }

		LoadSelectedTextures();

		guiManager.CustomScrollViews[0].SetActive(true);
		guiManager.CustomScrollViews[1].SetActive(true);
		// Button 0 shows until a uniform or boots are previewed.
		guiManager.CustomCharacterButtons[0].SetActive(true);
		guiManager.CustomCharacterButtons[1].SetActive(false);
		guiManager.CustomCharacterButtons[2].SetActive(false);

		for (int i = guiManager.CharacterTransformCustomMenu.childCount - 1; i >= 0; i--)
		{
			Transform child = guiManager.CharacterTransformCustomMenu.GetChild(i);
			Destroy(child.gameObject);
		}

		SelectedPlayer = CharactersCustomizePlayerMenu[CharSelected];

		GameObject CharacterCopy = Instantiate(SelectedPlayer.gameObject, guiManager.CharacterTransformCustomMenu);
		CharacterCopy.SetActive(true);

		// Previews retexture this clone's component rather than the menu character.
		CustomPlayer = CharacterCopy.GetComponent<CharacterCustomize>();
	}

	public void PreviewUniform(int uniformID)
    {
		// Remember the previewed item, for example unif2, so UnlockProduct buys it.
		currentProductPreview = "unif" + uniformID;
		currentPricePreview = UnifPrices[uniformID];
		currentCurrencyPreview = UnifCurrencies[uniformID];

		// Reapply the saved boots so that an earlier boots preview does not stay on the clone
		// beside the uniform under preview.
		CustomPlayer.BootsMaterial.mainTexture = BootTextures[BootSelected];
		CustomPlayer.UniformMaterial.mainTexture = UnifTextures[uniformID];

		guiManager.CustomCharacterPriceLabel[0].text = UnifPrices[uniformID].ToString();
		guiManager.CustomCharacterPriceLabel[1].text = UnifPrices[uniformID].ToString();

		// An ID found in ProductIDs shows button 0. Otherwise c1 shows button 1 and c2 shows
		// button 2, and any other currency leaves the buttons as they were.
		if (guiManager.ProductIDs.Contains("unif" + uniformID))
        {
			guiManager.CustomCharacterButtons[0].SetActive(true);
			guiManager.CustomCharacterButtons[1].SetActive(false);
			guiManager.CustomCharacterButtons[2].SetActive(false);
		}
		else if (UnifCurrencies[uniformID] == "c1")
        {
			guiManager.CustomCharacterButtons[0].SetActive(false);
			guiManager.CustomCharacterButtons[1].SetActive(true);
			guiManager.CustomCharacterButtons[2].SetActive(false);
		}
		else if (UnifCurrencies[uniformID] == "c2")
        {
			guiManager.CustomCharacterButtons[0].SetActive(false);
			guiManager.CustomCharacterButtons[1].SetActive(false);
			guiManager.CustomCharacterButtons[2].SetActive(true);
		}
    }

	public void PreviewBoots(int bootID)
	{
		currentProductPreview = "boot" + bootID;
		currentPricePreview = BootPrices[bootID];
		currentCurrencyPreview = BootCurrencies[bootID];

		// Mirrors PreviewUniform: restore the saved uniform, then show the previewed boots.
		CustomPlayer.UniformMaterial.mainTexture = UnifTextures[UnifSelected];
		CustomPlayer.BootsMaterial.mainTexture = BootTextures[bootID];

		guiManager.CustomCharacterPriceLabel[0].text = BootPrices[bootID].ToString();
		guiManager.CustomCharacterPriceLabel[1].text = BootPrices[bootID].ToString();

		if (guiManager.ProductIDs.Contains("boot" + bootID))
		{
			guiManager.CustomCharacterButtons[0].SetActive(true);
			guiManager.CustomCharacterButtons[1].SetActive(false);
			guiManager.CustomCharacterButtons[2].SetActive(false);
		}
		else if (BootCurrencies[bootID] == "c1")
		{
			guiManager.CustomCharacterButtons[0].SetActive(false);
			guiManager.CustomCharacterButtons[1].SetActive(true);
			guiManager.CustomCharacterButtons[2].SetActive(false);
		}
		else if (BootCurrencies[bootID] == "c2")
		{
			guiManager.CustomCharacterButtons[0].SetActive(false);
			guiManager.CustomCharacterButtons[1].SetActive(false);
			guiManager.CustomCharacterButtons[2].SetActive(true);
		}
	}

	public void LoadSelectedTextures()
    {
		// Writes the saved choices onto SelectedPlayer's materials, so SelectedPlayer must be set
		// and both indexes must be in range.
		SelectedPlayer.BootsMaterial.mainTexture = BootTextures[BootSelected];
		SelectedPlayer.UniformMaterial.mainTexture = UnifTextures[UnifSelected];
	}

	public void UnlockProduct()
	{
		// Sends whatever the last PreviewUniform or PreviewBoots call stored.
		networkManager.UnlockProduct(currentProductPreview, 1, currentPricePreview, currentCurrencyPreview);
	}
}
