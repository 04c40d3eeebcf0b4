/*
 * Signing in and player creation, driven through Play.Run. The first emit happens while the Play
 * constructor loads the scene, so that test reads the whole screen instead of a Run result.
 */
using UnityEngine;
using Xunit;

/// <summary>Signing in, creating a player, registering an email, disconnecting.</summary>
public class PlayerTests : Play
{
    [Fact]
    public void SignsInWithTheDeviceIdAndShowsThePlayerData()
    {
        Assert.Contains("emit player-connection {\"id\":\"" + Id + "\"}", Shown);
        // Scene.Run is called directly because Run fails on "can't understand".
        Scene.Run("dance");
        Assert.Contains("can't understand: dance", Shown);

        string shown = Run(PlayerData);
        Assert.Equal(new[] { "120", "7", "30", "Ana" }, new[] { Gui.Cur1Label.text, Gui.Cur2Label.text, Gui.TropLabel.text, Gui.NickMatchLabel.text });
        Assert.False(Gui.Panels[7].activeSelf || Gui.Panels[8].activeSelf);
        Assert.True(Gui.Panels[9].activeSelf);
        // Products and friends are requested only after the first player data arrives.
        Assert.Contains("emit get-products\nemit social-update\n", shown);

        shown = Run(PlayerData.Replace("\"email\":\"\"", "\"email\":\"ana@x.io\""));
        // Later player data sends nothing more, and once an email is set panel 9 closes.
        Assert.DoesNotContain("emit", shown);
        Assert.False(Gui.Panels[9].activeSelf);
    }

    [Fact]
    public void CreatesAPlayerFromTheTypedNick()
    {
        string shown = Run("type NickLabel Bo\"b", "tap NetworkManager.CreateNewPlayer");
        // A typed double quote is sent as a single quote.
        Assert.Contains("emit include-new-player {\"n\":\"Bo'b\"}", shown);
        Assert.False(Gui.Panels[7].activeSelf);
        Assert.True(Gui.Panels[8].activeSelf);

        Run("recv create-new-player");
        Assert.False(Gui.Panels[8].activeSelf);
    }

    [Fact]
    public void AnEmptyNickMakesAnAnonymousName()
    {
        string shown = Run("tap NetworkManager.CreateNewPlayer");
        // The name is "Anonymous-" followed by the first five characters of the device id.
        Assert.Contains("emit include-new-player {\"n\":\"Anonymous-" + Id.Substring(0, 5) + "\"}", shown);
    }

    [Fact]
    public void RegistersAnEmailAndShowsTheWarning()
    {
        Run(PlayerData, "recv warning-email {\"w\":\"old\"}");
        string shown = Run("type MailLabel ana@x.io", "tap NetworkManager.UpdatePlayerEmail");
        Assert.Contains("emit update-player-email {\"m\":\"ana@x.io\"}", shown);
        // Sending the email clears the earlier warning.
        Assert.Equal(string.Empty, Gui.EmailWarning.text);

        Run("recv warning-email {\"w\":\"Email already used\"}");
        Assert.Equal("Email already used", Gui.EmailWarning.text);
    }

    [Fact]
    public void AfterADisconnectTheNextPlayerDataRequestsProductsAndFriendsAgain()
    {
        Run(PlayerData, "tap NetworkManager.CreateNewPlayer");
        Run("recv disconnect");
        // A disconnect hides panel 8 and lets the next player data request products and friends
        // again.
        Assert.False(Gui.Panels[8].activeSelf);

        string shown = Run(PlayerData);
        Assert.Contains("emit get-products\nemit social-update\n", shown);
    }
}
