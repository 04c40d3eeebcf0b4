/*
 * Drives whole matches through Play.Run: recv lines stand for server events, tap for button
 * handlers, wait for seconds passing, and joystick and touch for input. Assertions read the
 * printed lines, where "emit" marks what went to the server, or the state under the Gui, Match and
 * Custom singletons. Most tests first feed PlayerData and then MatchStart, whose fields reappear
 * in the expected output.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>Matchmaking, playing and ending a match, the ads after it.</summary>
public class MatchTests : Play
{
    /// <summary>
    /// The first child of a side holds the shown model; GetChild throws if the side has no
    /// children.
    /// </summary>
    private static CharacterCustomize Model(GameObject side) => side.transform.GetChild(0).GetComponent<CharacterCustomize>();

    [Fact]
    public void SearchesAfterASecondAndCancelsBeforeIt()
    {
        Run(PlayerData);
        // Tapping search only starts the menu animations; the search-match emit comes one second
        // later.
        string shown = Run("tap NetworkManager.SearchMatch");
        Assert.DoesNotContain("emit", shown);
        Assert.Contains("LeftMenu plays MenuLeftOut", shown);
        Assert.True(Gui.Panels[11].activeSelf && Gui.SearchingOpponentObject.activeSelf);
        Assert.False(Gui.CharacterTransformMatchingAway.gameObject.activeSelf);
        Assert.Equal("char1", Model(Gui.CharacterTransformMatchingHome.gameObject).ProductID);
        Assert.Contains("emit search-match", Run("wait 1"));

        Run("tap NetworkManager.SearchMatch", "wait 0.5");
        // The cancel lands 0.5 s into the one-second delay, and by the end 1.5 s have passed with
        // no search-match emit, so the pending search was stopped, not only delayed.
        shown = Run("tap NetworkManager.CancelSearchMatch", "wait 1");
        Assert.Contains("emit cancel-search-match", shown);
        Assert.DoesNotContain("emit search-match", shown);

        shown = Run("recv match-search-canceled");
        Assert.Contains("LeftMenu plays MenuLeftIn\nMatching plays PanelMatchingOut\nMatchMenu plays PanelIn", shown);
    }

    [Fact]
    public void PlaysAMatchFromTheServersEvents()
    {
        Run(PlayerData);
        // set-opponent echoes the i and m fields of MatchStart.
        Assert.Contains("emit set-opponent {\"i\":\"u2\",\"m\":\"bo@x.io\"}", Run(MatchStart));
        Assert.Equal(new[] { "Bo", "Bo", "0 - 0" }, new[] { Gui.StartMatchPlayerAwayNickLabel.text, Gui.EndMatchPlayerAwayNickLabel.text, Gui.ScoreLabel.text });
        Assert.True(Match.MatchObjects.activeSelf);
        Assert.Equal("char1", Model(Match.PlayerHomeObject).ProductID);
        CharacterCustomize away = Model(Match.PlayerAwayObject);
        Assert.Equal("char2", away.ProductID);
        // The away model wears the away materials, with textures chosen by MatchStart's u:1 and
        // b:0, giving UnifTextures[1] and BootTextures[0].
        Assert.Same(away.AwayUniformMaterial, away.UniformObject.GetComponent<Renderer>().material);
        Assert.Same(away.AwayBootsMaterial, away.BootLObject.GetComponent<Renderer>().material);
        Assert.Same(away.AwayBootsMaterial, away.BootRObject.GetComponent<Renderer>().material);
        Assert.Same(Custom.UnifTextures[1], away.AwayUniformMaterial.mainTexture);
        Assert.Same(Custom.BootTextures[0], away.AwayBootsMaterial.mainTexture);
        Assert.False(Gui.Panels[13].activeSelf);
        // Panel 13 appears only once two seconds have passed.
        Run("wait 2");
        Assert.True(Gui.Panels[13].activeSelf);

        string shown = Run("joystick 1 0.5", "recv move-player {\"hH\":3,\"vH\":2,\"hA\":-1,\"vA\":0}");
        // The stick values are scaled by 0.08: 1 gives 0.08 and 0.5 gives 0.04.
        Assert.Contains("emit request-movement {\"h\":0.08,\"v\":0.04}", shown);
        // Server h maps to world z and v to negated world x, at a fixed height of 0.02: hH 3, vH 2
        // gives (-2, 0.02, 3).
        Assert.Equal((-2f, 0.02f, 3f), (Match.PlayerHomeObject.transform.position.x, Match.PlayerHomeObject.transform.position.y, Match.PlayerHomeObject.transform.position.z));
        Assert.Equal((0f, 0.02f, -1f), (Match.PlayerAwayObject.transform.position.x, Match.PlayerAwayObject.transform.position.y, Match.PlayerAwayObject.transform.position.z));

        Run("recv move-ball {\"x\":1,\"y\":2,\"z\":0.5}");
        Vector3 ball = Match.BallObject.transform.position;
        // One update moves the ball only part of the way to (1, 0.5, 2), the server's y and z
        // swapped; the y and z ratios show it moves along the line from the origin toward that
        // target.
        Assert.InRange(ball.x, 0.1f, 0.9f);
        Assert.Equal(ball.x / 2, ball.y, 4);
        Assert.Equal(ball.x * 2, ball.z, 4);
        for (int i = 0; i < 30; i++)
            Run("recv move-ball {\"x\":1,\"y\":2,\"z\":0.5}");
        // Thirty more updates toward the same target bring it within 1e-4.
        Assert.True((Match.BallObject.transform.position - new Vector3(1, 0.5f, 2)).magnitude < 1e-4);

        Assert.Contains("emit shoot-request", Run("tap NetworkManager.ShootRequest"));
        // The p field picks which side's model gets the shoot trigger.
        Assert.Contains("PlayerHomeObject/Char1/Model trigger shoot", Run("recv perform-shoot {\"p\":\"home\"}"));
        Assert.Contains("PlayerAwayObject/Char2/Model trigger shoot", Run("recv perform-shoot {\"p\":\"away\"}"));
        Run("recv goal {\"h\":1,\"a\":0}", "recv timer-update {\"t\":75}");
        // Scores are shown padded to two digits on the end screen, and 75 seconds become "01:15".
        Assert.Equal(new[] { "1 - 0", "01", "00", "01:15" }, new[] { Gui.ScoreLabel.text, Gui.EndMatchPlayerHomeScoreLabel.text, Gui.EndMatchPlayerAwayScoreLabel.text, Gui.TimerLabel.text });
        Assert.True(Gui.Panels[17].activeSelf);
    }

    [Fact]
    public void MovementKeepsDecimalPointsOnADeviceThatWritesDecimalCommas()
    {
        CultureInfo device = CultureInfo.CurrentCulture;
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
            // Under a culture that writes "0,5", the sent JSON must still use points and the
            // received 0.5 must not read as 5.
            string shown = Run(PlayerData, MatchStart, "wait 2", "joystick 1 0.5", "recv move-player {\"hH\":0.5,\"vH\":2,\"hA\":-1,\"vA\":0}");
            Assert.Contains("emit request-movement {\"h\":0.08,\"v\":0.04}", shown);
            Assert.Equal(0.5f, Match.PlayerHomeObject.transform.position.z);
        }
        finally
        {
            // The process culture is shared, so it is restored even when an assertion fails.
            CultureInfo.CurrentCulture = device;
        }
    }

    [Fact]
    public void ATouchConductsTheBallOrShootsAndAnotherWithinASecondDoesNothing()
    {
        Run(PlayerData, MatchStart, "wait 3", "joystick 1 0.5");
        // Touches are limited to one per second: a second touch straight after emits nothing.
        Assert.Contains("emit ball-impulse {\"x\":3,\"y\":-6}", Run("touch"));
        Assert.DoesNotContain("emit", Run("touch"));
        Run("wait 1");
        // Counts the occurrences of "emit ball-impulse" by splitting the output on it.
        Assert.Equal(2, Run("touch 30").Split("emit ball-impulse").Length - 1);

        Run("tap PlayerManager.Shoot", "wait 1");
        // With Shoot tapped one second earlier, a touch shoots instead of giving the ball an
        // impulse.
        string shown = Run("touch");
        Assert.Contains("PlayerAwayObject/Char2/Model trigger shoot", shown);
        // LastSent x and y become world x and z; the shot must have length 15 and lie within 30
        // degrees of -z around the up axis.
        var shot = new Vector3(float.Parse(LastSent.data["x"].ToString()), 0, float.Parse(LastSent.data["y"].ToString()));
        Assert.Equal(15f, shot.magnitude, 3);
        Assert.True(Vector3.SignedAngle(-1 * Vector3.forward, shot, Vector3.up) is >= -30 and <= 30);

        Run("tap PlayerManager.Shoot", "wait 3");
        // Three seconds after tapping Shoot, a touch gives an impulse again.
        Assert.Contains("emit ball-impulse {\"x\":3,\"y\":-6}", Run("touch"));
    }

    [Theory]
    [InlineData(2, 1, "+30", "+02")]
    [InlineData(0, 1, "-28", "+00")]
    [InlineData(1, 1, "+00", "+00")]
    public void EndsAMatchWithTheRewardsOfItsResult(int home, int away, string trophies, string gems)
    {
        Run(PlayerData, MatchStart, "wait 2", "recv goal {\"h\":" + home + ",\"a\":" + away + "}");
        string shown = Run("recv match-end");
        Assert.Contains("emit match-end", shown);
        // A win of 2-1 gives +30 trophies and +02 gems, a loss -28 and nothing, a draw nothing,
        // all shown signed.
        Assert.Equal(new[] { trophies, gems }, new[] { Gui.EndMatchTropLabel.text, Gui.EndMatchGemLabel.text });
        Assert.Contains("MatchButtons plays PanelButtonsOut\nMatchScore plays PanelScoreOut\nJoystickPanel off\nEndMatch on", shown);

        shown = Run("tap MatchManager.MatchEndContinue");
        Assert.Contains("emit update-player-data", shown);
        Assert.False(Gui.Panels[18].activeSelf || Match.MatchObjects.activeSelf);
        Assert.Contains("ad ", shown);
    }

    [Fact]
    public void InterstitialAdsTakeTurnsAndReloadTenSecondsLater()
    {
        // No match is needed here: continue works from a fresh scene. The expected order fits
        // Unity Ads shown at 0 s and ready again at 10 s, with AdMob at 9 s and AdColony after the
        // second Unity Ads while the others still reload.
        Assert.Contains("ad Unity Ads", Run("tap MatchManager.MatchEndContinue"));
        Assert.Contains("ad AdMob", Run("wait 9", "tap MatchManager.MatchEndContinue"));
        Run("wait 1");
        Assert.Contains("ad Unity Ads", Run("tap MatchManager.MatchEndContinue"));
        Assert.Contains("ad AdColony", Run("tap MatchManager.MatchEndContinue"));
    }
}
