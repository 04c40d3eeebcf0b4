using Xunit;

public class PlayerTests : Play
{
    [Fact]
    public void SignsInWithTheDeviceIdAndShowsThePlayerData()
    {
        Assert.Contains("emit player-connection {\"id\":\"" + Id + "\"}", Shown);

        string shown = Run(PlayerData);
        Assert.Equal(new[] { "120", "7", "30", "Ana" }, new[] { Gui.Cur1Label.text, Gui.Cur2Label.text, Gui.TropLabel.text, Gui.NickMatchLabel.text });
        Assert.False(Gui.Panels[7].activeSelf || Gui.Panels[8].activeSelf);
        Assert.True(Gui.Panels[9].activeSelf);
        Assert.Contains("emit get-products\nemit social-update\n", shown);

        shown = Run(PlayerData.Replace("\"email\":\"\"", "\"email\":\"ana@x.io\""));
        Assert.DoesNotContain("emit", shown);
        Assert.False(Gui.Panels[9].activeSelf);
    }
}
