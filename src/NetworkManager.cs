/*
 * Connects the game's menus, customization and match code to a Socket.IO server. Start maps each
 * server event name to a handler. Each handler reads fields from e.data, strips the double quotes
 * that string values keep after ToString, and writes the results into GUIManager,
 * CustomizationManager or MatchManager. The public methods are called from UI and gameplay code,
 * and each emits an event whose JSON payload is built with string.Format. On connect the device
 * identifier is sent. The first update-player-data after startup or a disconnect also requests
 * products and the friend list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;
using UnityEngine.UI;

using SocketIO;

public class NetworkManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so PlayerManager and StoreManager can read it in their Start.
    /// </summary>
    public static NetworkManager instance = null;
    /// <summary>
    /// Looked up on this GameObject in Start. Every handler and emitter below goes through it.
    /// </summary>
    private static SocketIOComponent socket;
    private GUIManager guiManager;
    private CustomizationManager customizationManager;
    private MatchManager matchManager;

    /// <summary>
    /// Serves as the local player's identity: it is sent on connect, used as sender or receiver in
    /// invites, and used to filter the local player out of social-add events.
    /// </summary>
    private string deviceUniqueID;

    /// <summary>
    /// Guards UpdateSocial against repeated friend-list requests. It is cleared by a social-update
    /// event, a disconnect or an invite answer.
    /// </summary>
    public bool socialRequested = false;
    /// <summary>
    /// Set by the first player-data update and cleared on disconnect, so first-time setup runs once
    /// per connection.
    /// </summary>
    private bool initialized = false;

    /// <summary>
    /// Identifier of whoever sent the most recent incoming match invite. AcceptInvite and
    /// RejectInvite reply to this id.
    /// </summary>
    private string friendlyUniqID;

    void Awake()
    {
        instance = this;
       deviceUniqueID = SystemInfo.deviceUniqueIdentifier;
  }

    void Start()
    {
        guiManager = GUIManager.instance;
        customizationManager = CustomizationManager.instance;
        matchManager = MatchManager.instance;

        // GetComponent returns null if no SocketIOComponent sits on the same GameObject, and the
        // On calls below would then throw.
        socket = GetComponent<SocketIOComponent>();
        
        // Handlers are registered in Start, before any events are dispatched to them. "open" fires
        // once the connection is up and starts the login exchange.
        socket.On("open", OnConnected);
        socket.On("update-player-data", OnUpdatePlayerData);
        socket.On("create-new-player", OnCreateNewPlayer);
        socket.On("warning-email", OnWarningEmail);
        socket.On("search-result", OnSearchResult);
        socket.On("search-result-not-found", OnSearchResultNotFound);
        socket.On("social-add", OnSocialAdd);
        socket.On("friend-disconnect", OnFriendDisconnect);
        socket.On("friend-connect", OnFriendConnect);
        socket.On("social-update", OnSocialUpdate);

        socket.On("insufficient-funds", OnInsufficientFunds);
        socket.On("purchase-success", OnPurchaseSuccess);

        socket.On("update-product-data", OnUpdateProductData);
        socket.On("update-products", OnUpdateProducts);
        socket.On("open-store", OnOpenStore);
        socket.On("select-player", OnSelectPlayer);
        socket.On("player-upgraded", OnPlayerUpgraded);
        socket.On("select-product", OnSelectProduct);

        socket.On("match-start", OnMatchStart);
        socket.On("match-end", OnMatchEnd);
        socket.On("match-search-canceled", OnMatchSearchCanceled);

        socket.On("move-player", OnMovePlayer);
        socket.On("move-ball", OnMoveBall);
        socket.On("disconnect", OnDisconnect);

        socket.On("goal", OnGoal);
        socket.On("timer-update", OnTimerUpdate);

        socket.On("perform-shoot", OnPerformShoot);

        socket.On("request-invite-match", OnRequestInviteMatch);
        socket.On("reject-invite-match", OnRejectInviteMatch);
  }

  void OnApplicationPause(bool pauseStatus)
  {
  }

  void OnConnected(SocketIOEvent e)
  {

    // Doubled braces are string.Format escapes. The payload is {"id":"<device identifier>"}.
    socket.Emit("player-connection", new JSONObject(string.Format("{{\"id\":\"{0}\"}}", deviceUniqueID)));
  }

  void OnUpdatePlayerData(SocketIOEvent e)
  {
    // Only the first player-data update after connecting shows the store views and requests
    // products and friends. Later updates only refresh labels and selections.
    if(initialized == false)
    {
        initialized = true;
        guiManager.MarketPurchaseScrollViews[0].SetActive(true);
        guiManager.MarketPurchaseScrollViews[1].SetActive(true);
        GetProducts();

        UpdateSocial();
    }

    // Currency and trophy fields are shown exactly as serialized. The nickname fields below have
    // their surrounding quotes stripped first.
    guiManager.Cur1Label.text = e.data["cur1"].ToString();
    guiManager.Cur2Label.text = e.data["cur2"].ToString();
    guiManager.TropLabel.text = e.data["trop"].ToString();

    guiManager.NickMatchLabel.text = e.data["nick"].ToString().Replace("\"", string.Empty);

    guiManager.PlayerHomeNickLabel.text = e.data["nick"].ToString().Replace("\"", string.Empty);
    guiManager.StartMatchPlayerHomeNickLabel.text = e.data["nick"].ToString().Replace("\"", string.Empty);

    guiManager.EndMatchPlayerHomeNickLabel.text = e.data["nick"].ToString().Replace("\"", string.Empty);

    guiManager.DisableNameSelection();

    // Panels[9] is shown only while the stored email, after quote stripping, is empty.
    if(e.data["email"].ToString().Replace("\"", string.Empty) != string.Empty)
    {
        guiManager.Panels[9].SetActive(false);
    }
    else
    {
        guiManager.Panels[9].SetActive(true);
    }

    // int.Parse is applied without stripping quotes, so these fields must arrive as bare JSON
    // numbers or a FormatException is thrown.
    customizationManager.CharSelected = int.Parse(e.data["char"].ToString());
    customizationManager.UnifSelected = int.Parse(e.data["unif"].ToString());
    customizationManager.BootSelected = int.Parse(e.data["boot"].ToString());

    // Clearing first keeps the list at three entries, in sk1, sk2, sk3 order, no matter how many
    // updates arrive.
    customizationManager.SkillSelected.Clear();
    customizationManager.SkillSelected.Add(int.Parse(e.data["sk1"].ToString()));
    customizationManager.SkillSelected.Add(int.Parse(e.data["sk2"].ToString()));
    customizationManager.SkillSelected.Add(int.Parse(e.data["sk3"].ToString()));

    // Hides the loading indicator that CreateNewPlayer turned on.
    guiManager.Loading(false);
  }

  void OnCreateNewPlayer(SocketIOEvent e)
  {
    guiManager.Loading(false);
  }

  void OnWarningEmail(SocketIOEvent e)
  {
    guiManager.EmailWarning.text = e.data["w"].ToString().Replace("\"", string.Empty);
  }

  void OnSearchResult(SocketIOEvent e)
  {
    guiManager.PlayerFoundNick.text = e.data["n"].ToString().Replace("\"", string.Empty);
    guiManager.PlayerFoundEmail.text = "(" + e.data["m"].ToString().Replace("\"", string.Empty) + ")";
    guiManager.PlayerFoundTrop.text = e.data["tr"].ToString().Replace("\"", string.Empty);
    guiManager.PlayerFoundUniq = e.data["i"].ToString().Replace("\"", string.Empty);

    guiManager.PanelFriendFounded(true);
  }

  void OnSearchResultNotFound(SocketIOEvent e)
  {
    guiManager.SearchWarning.text = "Email not founded!";
  }

  void OnSocialAdd(SocketIOEvent e)
  {
    // Events describing the local device are skipped, so the player never lists themselves.
    if(e.data["i"].ToString().Replace("\"", string.Empty) == deviceUniqueID)
    {
      return;
    }

    // The id is appended before the row is built. OnFriendConnect and OnFriendDisconnect use the
    // position of an id in friendUniqs to index friendObjects, so the two lists are expected to
    // line up.
    guiManager.friendUniqs.Add(e.data["i"].ToString().Replace("\"", string.Empty));        

    // Field t picks the row prefab: 0 uses FriendType0Prefab; 1 or 2 use FriendType1Prefab, which
    // has an online indicator; 3 uses FriendType3Prefab. Any other value adds no row.
    if(int.Parse(e.data["t"].ToString().Replace("\"", string.Empty)) == 0)
    {
       GameObject friend = Instantiate(guiManager.FriendType0Prefab, guiManager.FriendsParentContent.transform);
       friend.GetComponent<FriendsLabelManager>().NickLabelSet(e.data["n"].ToString().Replace("\"", string.Empty));
       friend.GetComponent<FriendsLabelManager>().MailLabelSet(e.data["tr"].ToString().Replace("\"", string.Empty));
       friend.GetComponent<FriendsLabelManager>().UniqID = e.data["i"].ToString().Replace("\"", string.Empty);

       Vector3 pos = friend.transform.localPosition;
       // Rows are stacked 80 units apart by their position in the list. For example, the third
       // friend (Count 3) is moved 160 units down from the prefab's own position.
       pos.y += (guiManager.friendUniqs.Count - 1)*(-80f);
       friend.transform.localPosition = pos;

       guiManager.friendObjects.Add(friend);
    }
    else if(int.Parse(e.data["t"].ToString().Replace("\"", string.Empty)) == 1 ||
            int.Parse(e.data["t"].ToString().Replace("\"", string.Empty)) == 2 )
    {
       GameObject friend = Instantiate(guiManager.FriendType1Prefab, guiManager.FriendsParentContent.transform);
       friend.GetComponent<FriendsLabelManager>().NickLabelSet(e.data["n"].ToString().Replace("\"", string.Empty));
       friend.GetComponent<FriendsLabelManager>().MailLabelSet(e.data["tr"].ToString().Replace("\"", string.Empty));
       friend.GetComponent<FriendsLabelManager>().UniqID = e.data["i"].ToString().Replace("\"", string.Empty);

       // An online flag of "1" turns the avatar green and enables the match button. Any other
       // value shows red and disables the button.
       if(e.data["o"].ToString().Replace("\"", string.Empty) == "1")
       {
          friend.GetComponent<FriendsLabelManager>().AvatarImg.color = Color.green;
          friend.GetComponent<FriendsLabelManager>().MatchButton.interactable = true;
       }
       else
       {
          friend.GetComponent<FriendsLabelManager>().AvatarImg.color = Color.red;
          friend.GetComponent<FriendsLabelManager>().MatchButton.interactable = false;
       }

       Vector3 pos = friend.transform.localPosition;
       pos.y += (guiManager.friendUniqs.Count - 1)*(-80f);
       friend.transform.localPosition = pos;

       guiManager.friendObjects.Add(friend);
    }
    else if(int.Parse(e.data["t"].ToString().Replace("\"", string.Empty)) == 3)
    {
       GameObject friend = Instantiate(guiManager.FriendType3Prefab, guiManager.FriendsParentContent.transform);
       friend.GetComponent<FriendsLabelManager>().NickLabelSet(e.data["n"].ToString().Replace("\"", string.Empty));
       friend.GetComponent<FriendsLabelManager>().MailLabelSet(e.data["tr"].ToString().Replace("\"", string.Empty));
       friend.GetComponent<FriendsLabelManager>().UniqID = e.data["i"].ToString().Replace("\"", string.Empty);

       Vector3 pos = friend.transform.localPosition;
       pos.y += (guiManager.friendUniqs.Count - 1)*(-80f);
       friend.transform.localPosition = pos;

       guiManager.friendObjects.Add(friend);
    }
        
    // The content height grows by 80 per listed id, so the scroll view reaches every row. For
    // example, 4 friends give a height of 320.
    RectTransform cont = guiManager.FriendsParentContent.GetComponent<RectTransform>();
    cont.sizeDelta = new Vector2(0, 80*guiManager.friendUniqs.Count);
  }

  void OnFriendDisconnect(SocketIOEvent e)
  {
     // Ids that are not in the list, such as friends not yet loaded, are ignored.
     int index = guiManager.friendUniqs.IndexOf(e.data["i"].ToString().Replace("\"", string.Empty));
     if(index == -1)
     {
        return;
     }
     guiManager.friendObjects[index].GetComponent<FriendsLabelManager>().AvatarImg.color = Color.red;
     guiManager.friendObjects[index].GetComponent<FriendsLabelManager>().MatchButton.interactable = false;
  }

  void OnFriendConnect(SocketIOEvent e)
  {
     int index = guiManager.friendUniqs.IndexOf(e.data["i"].ToString().Replace("\"", string.Empty));
     if(index == -1)
     {
        return;
     }
     guiManager.friendObjects[index].GetComponent<FriendsLabelManager>().AvatarImg.color = Color.green;
     guiManager.friendObjects[index].GetComponent<FriendsLabelManager>().MatchButton.interactable = true;
  }

  void OnSocialUpdate(SocketIOEvent e)
  {
    // The flag is cleared first because UpdateSocial returns at once while it is set, and the list
    // would not be rebuilt.
    socialRequested = false;
    UpdateSocial();
  }

  void OnInsufficientFunds(SocketIOEvent e)
  {
    guiManager.PurchaseWarning.text = e.data["m"].ToString().Replace("\"", string.Empty);
  }

  void OnPurchaseSuccess(SocketIOEvent e)
  {
    guiManager.PurchaseSuccess.text = e.data["m"].ToString().Replace("\"", string.Empty);
  }

  void OnUpdateProductData(SocketIOEvent e)
  {
     // Appended in pairs. GetProducts empties both lists before asking, so each reply adds one
     // id/level pair at matching indexes.
     guiManager.ProductIDs.Add(e.data["i"].ToString().Replace("\"", string.Empty));
     guiManager.ProductLevels.Add(e.data["l"].ToString().Replace("\"", string.Empty));

     // An id of the form "char" plus the previewed character number, for example "char3" while
     // CharPreviewID is 3, refreshes the character preview and skill menu. Any other product
     // reloads the customization menu.
     if(e.data["i"].ToString().Replace("\"", string.Empty) == "char" + customizationManager.CharPreviewID.ToString())
     {
        customizationManager.PlayerMenuPreviewCharacter(customizationManager.CharPreviewID);
        customizationManager.LoadSkillMenu();
     }
     else
     {
       customizationManager.LoadCustomMenu();
     }
  }

  void OnUpdateProducts(SocketIOEvent e)
  {
    GetProducts();
  }

  void OnOpenStore(SocketIOEvent e)
  {
    guiManager.MainMenuShop();
  }

  void OnSelectPlayer(SocketIOEvent e)
  {
    CharacterSelection();
  }

  void OnPlayerUpgraded(SocketIOEvent e)
  {
    customizationManager.LoadSkillMenu();
  }

  void OnSelectProduct(SocketIOEvent e)
  {
    SelectProduct();
  }

  void OnMatchStart(SocketIOEvent e)
  {
    // The opponent's i and m values are sent straight back to the server as set-opponent before
    // the local match starts.
    socket.Emit("set-opponent", new JSONObject(string.Format("{{\"i\":\"{0}\",\"m\":\"{1}\"}}", e.data["i"].ToString().Replace("\"", string.Empty),e.data["m"].ToString().Replace("\"", string.Empty))));

    guiManager.StartMatchPlayerAwayNickLabel.text = e.data["n"].ToString().Replace("\"", string.Empty);
    guiManager.EndMatchPlayerAwayNickLabel.text = e.data["n"].ToString().Replace("\"", string.Empty);

    // Opponent appearance values are parsed after quote stripping, so they may arrive as strings
    // or numbers.
    customizationManager.OpponentChar = int.Parse(e.data["c"].ToString().Replace("\"", string.Empty));
    customizationManager.OpponentUnif = int.Parse(e.data["u"].ToString().Replace("\"", string.Empty));
    customizationManager.OpponentBoot = int.Parse(e.data["b"].ToString().Replace("\"", string.Empty));

    matchManager.MatchStart();
  }

  void OnMatchEnd(SocketIOEvent e)
  {
    // The server is told the match ended. The result is then derived from the end-match score
    // labels that OnGoal fills. int.Parse accepts their two-digit form, for example "03".
    socket.Emit("match-end");

    int scoreHome = int.Parse(guiManager.EndMatchPlayerHomeScoreLabel.text);
    int scoreAway = int.Parse(guiManager.EndMatchPlayerAwayScoreLabel.text);

    // The three branches cover win, loss and draw, and each writes fixed texts into the trophy and
    // gem labels.
    if(scoreHome > scoreAway)
    {
       guiManager.EndMatchTropLabel.text = "+30";
       guiManager.EndMatchGemLabel.text = "+02";
    }
    else if(scoreHome < scoreAway)
    {
       guiManager.EndMatchTropLabel.text = "-28";
       guiManager.EndMatchGemLabel.text = "+00";
    }
    else if(scoreHome == scoreAway)
    {
       guiManager.EndMatchTropLabel.text = "+00";
       guiManager.EndMatchGemLabel.text = "+00";
    }

    matchManager.MatchEnd();
  }

  void OnMatchSearchCanceled(SocketIOEvent e)
  {
    guiManager.BackMenuMatch();
  }

  void OnMovePlayer(SocketIOEvent e)
  {
    // InvariantCulture makes "0.5" parse the same on devices whose locale uses a decimal comma.
    matchManager.hHome = float.Parse(e.data["hH"].ToString().Replace("\"", string.Empty), CultureInfo.InvariantCulture);
    matchManager.vHome = float.Parse(e.data["vH"].ToString().Replace("\"", string.Empty), CultureInfo.InvariantCulture);

    matchManager.hAway = float.Parse(e.data["hA"].ToString().Replace("\"", string.Empty), CultureInfo.InvariantCulture);
    matchManager.vAway = float.Parse(e.data["vA"].ToString().Replace("\"", string.Empty), CultureInfo.InvariantCulture);

    matchManager.MovePlayers();
  }

  void OnMoveBall(SocketIOEvent e)
  {
     float x = float.Parse(e.data["x"].ToString().Replace("\"", string.Empty), CultureInfo.InvariantCulture);
     float y = float.Parse(e.data["y"].ToString().Replace("\"", string.Empty), CultureInfo.InvariantCulture);
     float z = float.Parse(e.data["z"].ToString().Replace("\"", string.Empty), CultureInfo.InvariantCulture);
         
     matchManager.MoveBall(x,y,z);
  }

  void OnDisconnect(SocketIOEvent e)
  {
    // Resetting both flags makes the next player-data update redo first-time setup, including a
    // fresh friend-list request.
    initialized = false;
    socialRequested = false;
    guiManager.Loading(false);
  }

  void OnGoal(SocketIOEvent e)
  {
    // The end-match labels are zero-padded, so 3 becomes "03". The in-match label uses the raw
    // values, for example "3 - 1".
    guiManager.EndMatchPlayerHomeScoreLabel.text = int.Parse(e.data["h"].ToString().Replace("\"", string.Empty)).ToString("00");
    guiManager.EndMatchPlayerAwayScoreLabel.text = int.Parse(e.data["a"].ToString().Replace("\"", string.Empty)).ToString("00");
    guiManager.ScoreLabel.text = e.data["h"].ToString().Replace("\"", string.Empty) + " - " + e.data["a"].ToString().Replace("\"", string.Empty);
    guiManager.GoalPanel();
  }

  void OnTimerUpdate(SocketIOEvent e)
  {
    // Turns the seconds value into mm:ss. time / 60 is already integer division, so Mathf.Floor
    // only converts the result. For example, 125 gives "02:05".
    int time = int.Parse(e.data["t"].ToString().Replace("\"", string.Empty));
    string min = Mathf.Floor(time / 60).ToString("00");
    string sec = (time % 60).ToString("00");
    guiManager.TimerLabel.text = min + ":" + sec;
  }

  void OnPerformShoot(SocketIOEvent e)
  {
     bool isPlayerHome = false;
     // Any value other than "home" is treated as the away player shooting.
     if(e.data["p"].ToString().Replace("\"", string.Empty) == "home")
     {
        isPlayerHome = true;
     }
     else
     {
        isPlayerHome = false;
     }
     matchManager.PerformShoot(isPlayerHome);
  }

  void OnRequestInviteMatch(SocketIOEvent e)
  {
     guiManager.PanelInviteMatch(true);

     // Stored so the later accept or reject reply goes to this inviter.
     friendlyUniqID = e.data["i"].ToString().Replace("\"", string.Empty);
     guiManager.PlayerInviteNick.text = e.data["n"].ToString().Replace("\"", string.Empty);
     guiManager.PlayerInviteEmail.text = e.data["m"].ToString().Replace("\"", string.Empty);
     guiManager.PlayerInviteTrop.text = e.data["t"].ToString().Replace("\"", string.Empty);
  }

  void OnRejectInviteMatch(SocketIOEvent e)
  {
     guiManager.BackMenuMatch();
  }

  public void CreateNewPlayer()
  {
    guiManager.DisableNameSelection();

    // Backslashes are doubled and double quotes are turned into apostrophes, so the name stays a
    // single JSON string.
    string playerName = guiManager.NickLabel.text.Replace("\\", "\\\\").Replace("\"", "'");
    if(playerName == string.Empty)
    {
       // An empty name falls back to "Anonymous-" plus the first five characters of the device
       // identifier. Substring requires the identifier to be at least five characters long.
       playerName = "Anonymous-" + deviceUniqueID.Substring(0,5);
    }

    //Create new player without email
    socket.Emit("include-new-player", new JSONObject(string.Format("{{\"n\":\"{0}\"}}",playerName)));
    // The indicator stays visible until create-new-player, update-player-data or disconnect hides
    // it.
    guiManager.Loading(true);
  }

  public void UpdatePlayerEmail()
  {
    guiManager.EmailWarning.text = string.Empty;
    // Unlike the nickname, quotes in the email are escaped rather than replaced, so they reach the
    // server intact.
    socket.Emit("update-player-email", new JSONObject(string.Format("{{\"m\":\"{0}\"}}", guiManager.MailLabel.text.Replace("\\", "\\\\").Replace("\"", "\\\""))));
  }

  public void InviteFriend()
  {
    guiManager.PanelFriendFounded(false);
    // PlayerFoundUniq was filled by OnSearchResult. This device is the sender and the found player
    // is the receiver.
    socket.Emit("create-invite", new JSONObject(string.Format("{{\"s\":\"{0}\",\"r\":\"{1}\"}}", deviceUniqueID, guiManager.PlayerFoundUniq.Replace("\"", string.Empty))));
  }

  public void SearchFriend()
  {
    guiManager.SearchWarning.text = string.Empty;
    socket.Emit("search-friend", new JSONObject(string.Format("{{\"m\":\"{0}\"}}", guiManager.SearchFriendInput.text.Replace("\\", "\\\\").Replace("\"", "\\\""))));
  }

  public void UpdateSocial()
  {
     if(socialRequested == true)
     {
        return;
     }

     // Children are walked backwards while being destroyed. Destroy takes effect at the end of the
     // frame, so old rows may remain visible until then.
     for(int i = guiManager.FriendsParentContent.transform.childCount - 1;i >= 0; i--)
     {
        Transform child = guiManager.FriendsParentContent.transform.GetChild(i);
        Destroy(child.gameObject);
     }
     
     // The flag is set before emitting, so further calls do nothing until something clears it.
     socialRequested = true;

     guiManager.friendUniqs.Clear();
     guiManager.friendObjects.Clear();

     socket.Emit("social-update");
  }

  public void InviteFeedback(string sender, int accept)
  {
     string receiver = deviceUniqueID;

     // accept is inserted as a bare number, for example {"s":"abc","r":"<device>","a":1}. The
     // friend list is then forced to refresh past the guard.
     socket.Emit("invite-feedback", new JSONObject(string.Format("{{\"s\":\"{0}\",\"r\":\"{1}\",\"a\":{2}}}", sender, receiver, accept)));
     
     socialRequested = false;
     UpdateSocial();
  }

  public void MarketPurchase(string product_id)
  {
    // Both messages are cleared, so only the reply to this purchase (insufficient-funds or
    // purchase-success) is shown.
    guiManager.PurchaseWarning.text = string.Empty;
    guiManager.PurchaseSuccess.text = string.Empty;
    socket.Emit("market-purchase", new JSONObject(string.Format("{{\"p\":\"{0}\"}}", product_id)));
  }

  public void GetProducts()
  {
    // Clearing before the request lets the update-product-data replies rebuild both lists from
    // nothing.
    guiManager.ProductIDs.Clear();
    guiManager.ProductLevels.Clear();

    socket.Emit("get-products");
  }

  public void CharacterSelection()
  {
    // The previewed character id is sent as a bare number, for example {"c":4}.
    socket.Emit("character-selection", new JSONObject(string.Format("{{\"c\":{0}}}", customizationManager.CharPreviewID)));
  }

  public void UnlockProduct(string productID, int level, int price, string currency)
  {
    // Id and currency are quoted and level and price are bare numbers, for example
    // {"i":"char2","l":1,"p":500,"c":"cur1"}.
    socket.Emit("unlock-product", new JSONObject(string.Format("{{\"i\":\"{0}\",\"l\":{1},\"p\":{2},\"c\":\"{3}\"}}", productID, level, price, currency)));
  }

  public void UpgradeProduct(string productID, int level, int price, string currency)
  {
    socket.Emit("upgrade-product", new JSONObject(string.Format("{{\"i\":\"{0}\",\"l\":{1},\"p\":{2},\"c\":\"{3}\"}}", productID, level, price, currency)));
  }

  public void SelectSkill1(int skillID)
  {
     // The slot name is fixed per method. For example, SelectSkill2(7) sends {"s":"sk2","i":7}.
     socket.Emit("select-skill", new JSONObject(string.Format("{{\"s\":\"{0}\",\"i\":{1}}}", "sk1", skillID)));
  }

  public void SelectSkill2(int skillID)
  {
     socket.Emit("select-skill", new JSONObject(string.Format("{{\"s\":\"{0}\",\"i\":{1}}}", "sk2", skillID)));
  }

  public void SelectSkill3(int skillID)
  {
     socket.Emit("select-skill", new JSONObject(string.Format("{{\"s\":\"{0}\",\"i\":{1}}}", "sk3", skillID)));
  }

  public void SelectProduct()
  {
     // A preview id such as "unif12" picks the event from its first four characters and sends the
     // rest, "12", as the id. Ids shorter than four characters throw in Substring. Other prefixes
     // send nothing.
     if(customizationManager.currentProductPreview.Substring(0, 4) == "unif")
     {
        socket.Emit("select-unif", new JSONObject(string.Format("{{\"i\":\"{0}\"}}", customizationManager.currentProductPreview.Substring(4, customizationManager.currentProductPreview.Length - 4))));
     }
     else if(customizationManager.currentProductPreview.Substring(0, 4) == "boot")
     {
        socket.Emit("select-boot", new JSONObject(string.Format("{{\"i\":\"{0}\"}}", customizationManager.currentProductPreview.Substring(4, customizationManager.currentProductPreview.Length - 4))));
     }
  }

  public void SearchMatch()
  {
    guiManager.MatchingPanel(false);
    // The coroutine is started by name so CancelSearchMatch can stop it by name.
    StartCoroutine("SearchMatchCoroutine");
  }

  IEnumerator SearchMatchCoroutine()
  {
    // search-match is emitted one second after the button. Cancelling within that second means it
    // is never sent.
    yield return new WaitForSeconds(1f);
    socket.Emit("search-match");

  }

  public void CancelSearchMatch()
  {
    StopCoroutine("SearchMatchCoroutine");
    // cancel-search-match is sent whether or not the delayed search-match already went out.
    socket.Emit("cancel-search-match");
  }

  public void RequestMovement(float h, float v)
  {
    // InvariantCulture keeps the decimal point as '.', so the JSON stays valid on comma-decimal
    // locales.
    socket.Emit("request-movement", new JSONObject(string.Format(CultureInfo.InvariantCulture, "{{\"h\":{0}, \"v\":{1}}}", h, v)));
  }

  public void BallImpulse(float h, float v)
  {
    // The two arguments go out under the keys x and y.
    socket.Emit("ball-impulse", new JSONObject(string.Format(CultureInfo.InvariantCulture, "{{\"x\":{0}, \"y\":{1}}}", h, v)));
  }

  public void ShootRequest()
  {
     socket.Emit("shoot-request");
  }

  public void RequestUpdatePlayerData()
  {
     socket.Emit("update-player-data");
  }

  public void SendInvite(string uniqID)
  {
     socket.Emit("request-invite-match", new JSONObject(string.Format("{{\"i\":\"{0}\"}}", uniqID)));
  }

  public void RejectInvite()
  {
    guiManager.PanelInviteMatch(false);
    // Replies to the inviter saved by OnRequestInviteMatch.
    socket.Emit("reject-invite-match", new JSONObject(string.Format("{{\"i\":\"{0}\"}}", friendlyUniqID)));
  }

  public void AcceptInvite()
  {
    guiManager.PanelInviteMatch(false);
    socket.Emit("accept-invite-match", new JSONObject(string.Format("{{\"i\":\"{0}\"}}", friendlyUniqID)));
  }
}
