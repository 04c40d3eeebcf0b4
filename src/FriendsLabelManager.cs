/*
 * Backs one friend entry in a list: setters fill its nickname, mail and avatar, and its buttons
 * send invite replies or a match invite for UniqID through NetworkManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendsLabelManager : MonoBehaviour
{
    public Text NickLabel;
    public Text MailLabel;
    public Image AvatarImg;

    public string UniqID;

    public Button MatchButton;

    private NetworkManager networkManager;

    private void Start()
    {
        networkManager = NetworkManager.instance;
    }

    public void NickLabelSet(string text)
    {
        NickLabel.text = text;
    }

    public void MailLabelSet(string text)
    {
        MailLabel.text = text;
    }

    public void AvatarImgSet(Sprite sprite)
    {
        AvatarImg.sprite = sprite;
    }

    public void AcceptInvite()
    {
        // The value 1 accepts the invite. RejectInvite sends 2 and hides the entry.
        networkManager.InviteFeedback(UniqID, 1);
    }

    public void RejectInvite()
    {
        networkManager.InviteFeedback(UniqID, 2);
        gameObject.SetActive(false);
    }

    public void FriendlyMatch()
    {
        GUIManager.instance.MatchingPanel(true);
        networkManager.SendInvite(UniqID);
    }
}
