/*
 * Friend search, friend list and friendly match invites, driven through Play.Run with Online as a
 * reusable friend entry. Friend entries are read through Gui.friendObjects by position, so their
 * order matters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Finding players, the friend list, friend requests and friendly match invites.</summary>
public class SocialTests : Play
{
    /// <summary>
    /// Type 1 entry for u2 with o:1, so shown as online.
    /// </summary>
    private const string Online = "recv social-add {\"t\":1,\"i\":\"u2\",\"n\":\"Bo\",\"tr\":\"55\",\"o\":1}";

    private static FriendsLabelManager Entry(int index) => Gui.friendObjects[index].GetComponent<FriendsLabelManager>();

    [Fact]
    public void FindsAPlayerByEmailAndInvitesThem()
    {
        string shown = Run(PlayerData, "type SearchFriendInput bo@x.io", "tap NetworkManager.SearchFriend");
        Assert.Contains("emit search-friend {\"m\":\"bo@x.io\"}", shown);

        Run("recv search-result {\"n\":\"Bo\",\"m\":\"bo@x.io\",\"tr\":55,\"i\":\"u2\"}");
        // The found email is shown in parentheses.
        Assert.Equal(new[] { "Bo", "(bo@x.io)", "55" }, new[] { Gui.PlayerFoundNick.text, Gui.PlayerFoundEmail.text, Gui.PlayerFoundTrop.text });
        Assert.True(Gui.Panels[10].activeSelf);

        shown = Run("tap NetworkManager.InviteFriend");
        // The panel closes before the invite, which carries the own device id as sender and u2 as
        // receiver.
        Assert.Contains("PlayerFound plays PanelPlayerFoundedOut\nemit create-invite {\"s\":\"" + Id + "\",\"r\":\"u2\"}", shown);

        Run("recv search-result-not-found");
        // A missing email leaves a warning instead of opening the panel.
        Assert.Equal("Email not founded!", Gui.SearchWarning.text);
    }

    [Fact]
    public void TheFriendListShowsEachKindOfEntryAndFollowsConnections()
    {
        Run(PlayerData);
        Assert.Contains("emit social-update", Run("tap GUIManager.MainMenuSocial"));

        Run(Online, "recv social-add {\"t\":0,\"i\":\"u3\",\"n\":\"Cy\",\"tr\":\"40\"}", "recv social-add {\"t\":3,\"i\":\"u4\",\"n\":\"Di\",\"tr\":\"12\"}",
            "recv social-add {\"t\":1,\"i\":\"" + Id + "\",\"n\":\"Ana\",\"tr\":\"30\",\"o\":1}");
        Assert.Equal(new[] { "FriendType1", "FriendType0", "FriendType3" }, Gui.friendObjects.Select(f => f.name));
        // Entries sit 80 units apart going down, and the content height is 80 per entry: 3 * 80 =
        // 240.
        Assert.Equal(new[] { 0f, -80f, -160f }, Gui.friendObjects.Select(f => f.transform.localPosition.y));
        Assert.Equal(new[] { "Bo", "Cy", "Di" }, Gui.friendObjects.Select(f => f.GetComponent<FriendsLabelManager>().NickLabel.text));
        Assert.Equal(240f, Gui.FriendsParentContent.GetComponent<RectTransform>().sizeDelta.y);
        Assert.Equal(Color.green, Entry(0).AvatarImg.color);
        Assert.True(Entry(0).MatchButton.interactable);

        Run("recv friend-disconnect {\"i\":\"u2\"}");
        Assert.Equal(Color.red, Entry(0).AvatarImg.color);
        // friend-disconnect finds the entry by id, turning it red and disabling its match button;
        // friend-connect undoes both.
        Assert.False(Entry(0).MatchButton.interactable);
        Run("recv friend-connect {\"i\":\"u2\"}");
        Assert.Equal(Color.green, Entry(0).AvatarImg.color);
        Assert.True(Entry(0).MatchButton.interactable);

        Assert.Contains("emit social-update", Run("recv social-update"));
        // A server social-update asks for the list again and removes every entry.
        Assert.Equal(0, Gui.FriendsParentContent.transform.childCount);
    }

    [Fact]
    public void AnOfflineOrPendingFriendIsRedWithNoMatchButton()
    {
        Run(PlayerData, "recv social-add {\"t\":2,\"i\":\"u5\",\"n\":\"Ed\",\"tr\":\"9\",\"o\":0}");
        // A type 2 entry uses the type 1 prefab, and o:0 makes it red with no match button.
        Assert.Equal("FriendType1", Gui.friendObjects[0].name);
        Assert.Equal(Color.red, Entry(0).AvatarImg.color);
        Assert.False(Entry(0).MatchButton.interactable);
    }

    [Fact]
    public void AcceptingOrRejectingARequestAnswersAndReloadsTheList()
    {
        Run(PlayerData, "recv social-add {\"t\":0,\"i\":\"u3\",\"n\":\"Cy\",\"tr\":\"40\"}");
        string shown = Run("tap FriendsLabelManager.AcceptInvite");
        // The answer names u3 as sender and the own id as receiver, with a:1 to accept and a:2 to
        // reject, and is followed by a list reload.
        Assert.Contains("emit invite-feedback {\"s\":\"u3\",\"r\":\"" + Id + "\",\"a\":1}\nemit social-update", shown);
        Assert.Equal(0, Gui.FriendsParentContent.transform.childCount);

        Run("recv social-add {\"t\":0,\"i\":\"u3\",\"n\":\"Cy\",\"tr\":\"40\"}");
        GameObject entry = Gui.friendObjects[0];
        shown = Run("tap FriendsLabelManager.RejectInvite");
        Assert.Contains("emit invite-feedback {\"s\":\"u3\",\"r\":\"" + Id + "\",\"a\":2}\nemit social-update", shown);
        // The rejected entry object is deactivated.
        Assert.False(entry.activeSelf);
    }

    [Fact]
    public void InvitesAFriendToAMatchAndAnswersTheirInvite()
    {
        Run(PlayerData, "tap GUIManager.MainMenuSocial", Online);
        string shown = Run("tap FriendsLabelManager.FriendlyMatch");
        Assert.True(Gui.Panels[11].activeSelf);
        // A friendly match opens panel 11 without the searching indicator and with the away slot
        // shown.
        Assert.False(Gui.SearchingOpponentObject.activeSelf);
        Assert.True(Gui.CharacterTransformMatchingAway.gameObject.activeSelf);
        Assert.Equal("char1", Gui.CharacterTransformMatchingHome.GetChild(0).GetComponent<CharacterCustomize>().ProductID);
        // The match request to u2 is the last thing printed.
        Assert.EndsWith("emit request-invite-match {\"i\":\"u2\"}\n", shown);

        Run("recv request-invite-match {\"i\":\"u5\",\"n\":\"Ed\",\"m\":\"ed@x.io\",\"t\":9}");
        Assert.True(Gui.Panels[19].activeSelf);
        Assert.Equal(new[] { "Ed", "ed@x.io", "9" }, new[] { Gui.PlayerInviteNick.text, Gui.PlayerInviteEmail.text, Gui.PlayerInviteTrop.text });
        // Accept and reject both answer the sender of the last received invite, u5.
        Assert.Contains("emit accept-invite-match {\"i\":\"u5\"}", Run("tap NetworkManager.AcceptInvite"));
        Assert.Contains("emit reject-invite-match {\"i\":\"u5\"}", Run("tap NetworkManager.RejectInvite"));

        Assert.Contains("MatchMenu plays PanelIn", Run("recv reject-invite-match"));
        // After the server's reject the match menu returns and panel 2 becomes current.
        Assert.Equal(2, Gui.currentPanel);
    }
}
