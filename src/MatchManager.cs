/*
 * Holds a match's scene objects and applies state that is written into its public fields.
 * MovePlayers places both players from hHome/vHome/hAway/vAway. It derives each player's motion
 * from the previous call's position to pick run or idle triggers and a facing angle, then forwards
 * scaled joystick input to NetworkManager. MatchStart resets the score labels and rebuilds both
 * player models from CustomizationManager selections, dressing the away model in the opponent's
 * boot and uniform textures. MatchEndContinue requests fresh player data, hides the end panel and
 * match objects, and shows an interstitial ad.
 */
using UnityEngine;

public class MatchManager : MonoBehaviour
{
    //1 - OVERALL
    public static MatchManager instance;
    private NetworkManager networkManager;
    private GUIManager guiManager;
    private CustomizationManager customizationManager;

    public GameObject MatchObjects;
    public GameObject PlayerHomeObject, PlayerAwayObject, BallObject;
    public Transform TargetShoot;
    /// <summary>
    /// Two-axis coordinates for each player, read by MovePlayers. h maps to +z and v maps to −x in
    /// world space.
    /// </summary>
    public float hHome, vHome, hAway, vAway;
    public bool freezed;
    Vector3 PlayerHomeSpeed;
    Vector3 PlayerHomeLastPos;
    Vector3 PlayerAwaySpeed;
    Vector3 PlayerAwayLastPos;
    Vector2 currentJoystickPosition;

    private void Awake()
    {
        instance = this;
        // Caps rendering at 60 frames per second.
        Application.targetFrameRate = 60;
    }

    private void Start()
    {
        networkManager = NetworkManager.instance;
        guiManager = GUIManager.instance;
        customizationManager = CustomizationManager.instance;
    }

    /// <summary>
    /// Does nothing unless MatchObjects is active.
    /// </summary>
    public void MovePlayers()
    {
        if (MatchObjects.activeSelf)
        {
            // Velocity is measured before the new position is written, so it reflects the move
            // applied on the previous call. For example, going from (1, 0.02, 0) to (1.1, 0.02, 0)
            // gives magnitude 0.1, which is above 0.01, so the run trigger fires.
            Vector3 velocity = PlayerHomeObject.transform.position - PlayerHomeLastPos;
            PlayerHomeLastPos = PlayerHomeObject.transform.position;
            PlayerHomeSpeed = velocity / Time.deltaTime;
            if (velocity.magnitude > 0.01f)
            {
                PlayerHomeObject.GetComponentInChildren<Animator>().SetTrigger("run");
                // Dividing by deltaTime does not change the direction, so the angle depends only
                // on the move. Motion toward +x gives SignedAngle(forward, right, up) = 90, so the
                // model turns 90° about Y.
                float angle = Vector3.SignedAngle(Vector3.forward, PlayerHomeSpeed, Vector3.up);
                PlayerHomeObject.GetComponentInChildren<Animator>().gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, angle, 0));
            }
            else
            {
                PlayerHomeObject.GetComponentInChildren<Animator>().SetTrigger("idle");
            }

            velocity = PlayerAwayObject.transform.position - PlayerAwayLastPos;
            PlayerAwayLastPos = PlayerAwayObject.transform.position;
            PlayerAwaySpeed = velocity / Time.deltaTime;
            if (velocity.magnitude > 0.01f)
            {
                PlayerAwayObject.GetComponentInChildren<Animator>().SetTrigger("run");
                float angle = Vector3.SignedAngle(Vector3.forward, PlayerAwaySpeed, Vector3.up);
                PlayerAwayObject.GetComponentInChildren<Animator>().gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, angle, 0));
            }
            else
            {
                PlayerAwayObject.GetComponentInChildren<Animator>().SetTrigger("idle");
            }

            // For example, vHome = 2 and hHome = 3 place the home player at (−2, 0.02, 3). The
            // small y offset keeps both players slightly above y = 0.
            PlayerHomeObject.transform.position = vHome * Vector3.left + hHome * Vector3.forward + 0.02f * Vector3.up;
            PlayerAwayObject.transform.position = vAway * Vector3.left + hAway * Vector3.forward + 0.02f * Vector3.up;

            // Input is sent only while the joystick is active in the hierarchy. Axes are scaled by
            // 0.08, so a full-right tilt sends x = 0.08.
            if (guiManager.JoystickObject.activeInHierarchy)
            {
                float x = UltimateJoystick.GetHorizontalAxis("Joystick") * 0.08f;
                float y = UltimateJoystick.GetVerticalAxis("Joystick") * 0.08f;
                networkManager.RequestMovement(x, y);
            }
        }
    }

    public void MatchStart()
    {
        // Moves the GUI back to the match tab before the HUD coroutine starts.
        guiManager.BackMenuMatch();
        guiManager.ScoreLabel.text = "0 - 0";
        guiManager.EndMatchPlayerHomeScoreLabel.text = "00";
        guiManager.EndMatchPlayerAwayScoreLabel.text = "00";
        MatchObjects.SetActive(true);
        guiManager.StartMatchPanels();

        // Clears any model left from a previous match, touching only children with
        // CharacterCustomize. Each new model's Animator child is then zeroed onto its parent.
        for (int i = PlayerHomeObject.transform.childCount - 1; i >= 0; i--)
        {

            Transform child = PlayerHomeObject.transform.GetChild(i);
            if (child.GetComponent<CharacterCustomize>())
                Destroy(child.gameObject);
        }

        GameObject model = Instantiate(customizationManager.CharactersCustomizePlayerMenu[customizationManager.CharSelected].gameObject, PlayerHomeObject.transform);

        model.SetActive(true);
        model.GetComponentInChildren<Animator>().gameObject.transform.localPosition = Vector3.zero;

        for (int i = PlayerAwayObject.transform.childCount - 1; i >= 0; i--)
        {

            Transform child = PlayerAwayObject.transform.GetChild(i);
            if (child.GetComponent<CharacterCustomize>())
                Destroy(child.gameObject);
        }

        // OpponentChar, OpponentBoot and OpponentUnif must be valid indexes into the character,
        // boot texture and uniform texture arrays.
        GameObject model2 = Instantiate(customizationManager.CharactersCustomizePlayerMenu[customizationManager.OpponentChar].gameObject, PlayerAwayObject.transform);

        model2.SetActive(true);
        model2.GetComponentInChildren<Animator>().gameObject.transform.localPosition = Vector3.zero;
        model2.GetComponent<CharacterCustomize>().AwayBootsMaterial.mainTexture = customizationManager.BootTextures[customizationManager.OpponentBoot];
        model2.GetComponent<CharacterCustomize>().AwayUniformMaterial.mainTexture = customizationManager.UnifTextures[customizationManager.OpponentUnif];

        // The away-specific materials, now holding the opponent's textures, are assigned to both
        // boots and the uniform renderers.
        model2.GetComponent<CharacterCustomize>().BootLObject.GetComponent<Renderer>().material = model2.GetComponent<CharacterCustomize>().AwayBootsMaterial;
        model2.GetComponent<CharacterCustomize>().BootRObject.GetComponent<Renderer>().material = model2.GetComponent<CharacterCustomize>().AwayBootsMaterial;
        model2.GetComponent<CharacterCustomize>().UniformObject.GetComponent<Renderer>().material = model2.GetComponent<CharacterCustomize>().AwayUniformMaterial;
    }

    public void MatchEnd()
    {
        guiManager.EndMatchPanel();
    }

    public void MatchEndContinue()
    {
        networkManager.RequestUpdatePlayerData();
        guiManager.Panels[18].SetActive(false);
        MatchObjects.SetActive(false);
        AdsManager.instance.ShowInterstitialAd();
    }

    /// <summary>
    /// Incoming y and z are swapped, so a ball at (x, y, z) is placed at Unity (x, z, y). The ref
    /// velocity starts at zero on every call and the smoothing time is one frame's deltaTime.
    /// </summary>
    public void MoveBall(float x, float y, float z)
    {
        Vector3 velocity = Vector3.zero;
        BallObject.transform.position = Vector3.SmoothDamp(BallObject.transform.position, new Vector3(x, z, y), ref velocity, Time.deltaTime);
    }

    /// <summary>
    /// Fires the shoot trigger on the home player's Animator when isPlayerHome is true, and on the
    /// away player's otherwise.
    /// </summary>
    public void PerformShoot(bool isPlayerHome)
    {
        if (isPlayerHome)
        {
            PlayerHomeObject.GetComponentInChildren<Animator>().SetTrigger("shoot");
        }
        else
        {
            PlayerAwayObject.GetComponentInChildren<Animator>().SetTrigger("shoot");
        }
    }
}
