/*
 * Drives the account bar and login window through host commands as a player would, clicking,
 * typing and waiting in game time, then checks the drawn controls, the saved prefs and the game's
 * trial and enabled flags. Tests that reach the login server serve a handler only inside a using
 * block: AccountServer.Answer gives its fixed replies, other handlers stall or return a plain
 * page. SaveLogin writes the prefs of a remembered login.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class AccountTests : Play
{
    /// <summary>
    /// Click points on the host's 800x600 screen: the bar, the name and password fields and the
    /// Unlock button of the open window.
    /// </summary>
    const string Bar = "click 400 70", NameField = "click 300 140", PasswordField = "click 300 190", Unlock = "click 400 250";

    static IDisposable StandIn() => Serve(AccountServer.Answer);

    static void SaveLogin(int daysAgo)
    {
        // A day number that keeps growing across a new year: day 41 of year Y gives Y*1000+41; XID
        // holds that day, less daysAgo, times 3.21.
        var today = DateTime.Today.DayOfYear + DateTime.Today.Year * 1000;
        PlayerPrefs.SetString("HWH", HardwareProfile.DetermineHardwareProfile());
        PlayerPrefs.SetString("UName", "curler");
        PlayerPrefs.SetString("PW", "secret");
        PlayerPrefs.SetString("Username", "Curler");
        PlayerPrefs.SetString("CC", "SE");
        PlayerPrefs.SetInt("UID", 7);
        PlayerPrefs.SetFloat("XID", (today - daysAgo) * 3.21f);
    }

    [Fact]
    public void FirstStartKeepsTheHardwareHashAndRunsAsTrial()
    {
        Run("wait 1.9");
        Assert.Equal(HardwareProfile.DetermineHardwareProfile(), PlayerPrefs.GetString("HWH"));
        Assert.True(host.game.trial);
        Assert.Contains("Label \"Trial Account\" at 265,61", Shown);
        Assert.Contains("Texture \"xx\" at 247,63", Shown);
        Assert.DoesNotContain("Did you buy the game?", Shown);
        // The purchase prompt must be absent at 1.9 seconds of game time and shown by 2.1.
        Run("wait 0.2");
        Assert.Contains("Did you buy the game?", Shown);
    }

    [Fact]
    public void ASavedLoginOnThisHardwareLogsInByItself()
    {
        SaveLogin(0);
        using (StandIn())
        {
            Run("wait 0.1");
            Assert.Contains("Label \"Logging in...\" at 265,61", Shown);
            Run("wait 1");
        }
        Assert.Contains("gamelogin.php uid=7 email=curler", output.ToString());
        // Its answer to every login is x|0, so the saved login ends as not logged in.
        Assert.Contains("Label \"Not logged in\"", Shown);
    }

    [Fact]
    public void OtherHardwareDropsTheSavedLogin()
    {
        SaveLogin(0);
        // A hash that differs from this machine's drops the saved name and password.
        PlayerPrefs.SetString("HWH", "other");
        Run("wait 0.5");
        Assert.False(PlayerPrefs.HasKey("UName") || PlayerPrefs.HasKey("PW"));
        Assert.True(host.game.trial);
        Assert.Contains("Label \"Trial Account\"", Shown);
    }

    [Fact]
    public void TheBarOpensAndClosesTheLoginWindow()
    {
        Run("wait 0.1", Bar, "wait 0.6");
        Assert.Equal(1, host.account.alpha);
        Assert.False(host.game.enabled);
        Assert.Contains("Button \"Unlock\"", Shown);
        // On closing, the game stays disabled for at least 0.3 seconds and is enabled again by
        // 0.6, when the window has faded to 0.
        Run(Bar, "wait 0.3");
        Assert.False(host.game.enabled);
        Run("wait 0.3");
        Assert.True(host.game.enabled);
        Assert.Equal(0, host.account.alpha);
        Run(Bar, "wait 0.6", "click 400 500", "wait 0.6");
        Assert.Equal(0, host.account.alpha);
        Assert.DoesNotContain("Unlock", Shown);
    }

    [Fact]
    public void TheFormTakesTypingAndRemindsOfEmptyFields()
    {
        Run("wait 0.1", Bar, "wait 0.6", NameField);
        // The GUI stub draws a caret after the focused field's text, so an empty focused field
        // reads |.
        Assert.Contains("TextField \"|\"", Shown);
        Run(Unlock);
        Assert.Contains("(sound) click", output.ToString());
        Assert.Contains("Box \"Please enter your Email or Username!\"", Shown);
        // Backspace removes the x and Return moves focus to the password field, where the caret
        // then shows.
        Run("type curlx", "key backspace", "type er", "key return");
        Assert.Contains("TextField \"curler\"", Shown);
        Assert.Contains("PasswordField \"|\"", Shown);
        Run(Unlock);
        Assert.Contains("Box \"Please enter your Password!\"", Shown);
        Run("type secret");
        Assert.Contains("PasswordField \"******|\"", Shown);
    }

    [Fact]
    public void TheServersRefusalIsShownAndDropsTheAccountData()
    {
        Run("wait 0.1", Bar, "wait 0.6", NameField, "type curler", PasswordField, "type secret");
        using (StandIn())
        {
            Run(Unlock);
            Assert.Contains("Label \"Logging in...\" at 240,165", Shown);
            Assert.Contains("Texture \"loading0\"", Shown);
            Run("wait 1");
        }
        Assert.Contains("Label \"Login Attempt Failed\"", Shown);
        Assert.Contains("Label \"Not logged in\"", Shown);
        Assert.False(PlayerPrefs.HasKey("UName"));
        Run("click 400 240");
        Assert.Contains("Button \"Unlock\"", Shown);
    }

    [Fact]
    public void TheSpinnerShowsAllEightFramesWhileWaiting()
    {
        Run("wait 0.1", Bar, "wait 0.6", NameField, "type curler", PasswordField, "type secret");
        // The sleeping handler holds the request open; 24 waits of 0.05 seconds span 1.2 seconds,
        // in which all eight loading textures must appear.
        using (Serve(c => Thread.Sleep(3000)))
        {
            Run(Unlock);
            var shown = string.Join("\n", Enumerable.Range(0, 24).Select(_ => { Run("wait 0.05"); return Shown; }));
            Assert.All(Enumerable.Range(0, 8), i => Assert.Contains($"Texture \"loading{i}\"", shown));
        }
    }

    [Theory]
    [InlineData(null, "No connection to the server\\nAre you offline?")]
    [InlineData("<html>Not Found</html>", "Couldn't reach database\\nPlease try again later!")]
    public void AFailedRequestIsShown(string page, string message)
    {
        Run("wait 0.1", Bar, "wait 0.6", NameField, "type curler", PasswordField, "type secret");
        // A null page serves nothing, which using allows, so the request finds no server; else the
        // page comes back with status 200. The \n is how the GUI stub prints a newline.
        using (page == null ? null : Serve(c => c.Response.Close(Encoding.UTF8.GetBytes(page), false)))
            Run(Unlock, "wait 1");
        Assert.Contains($"Label \"{message}\"", Shown);
        Assert.True(host.game.trial);
    }

    [Theory]
    [InlineData(20, true)]
    [InlineData(21, false)]
    public void ARecentLoginUnlocksOfflineAndAnOldOneIsDropped(int daysAgo, bool unlocked)
    {
        // With no server served, a login saved 20 days ago still unlocks the game and one of 21
        // days is removed.
        SaveLogin(daysAgo);
        Run("wait 1");
        Assert.Equal(!unlocked, host.game.trial);
        Assert.Equal(unlocked, PlayerPrefs.HasKey("UID"));
        Assert.Contains(unlocked ? "Label \"Curler\"" : "Label \"Not logged in\"", Shown);
    }

    [Fact]
    public void DauwoTurnsOfflineUnlockingOff()
    {
        SaveLogin(0);
        PlayerPrefs.SetInt("DAUWO", 3);
        Run("wait 1");
        Assert.True(host.game.trial);
        Assert.False(host.account.loggedIn);
    }

    [Fact]
    public void TheProfileOpensItsAddressesAndLogsOut()
    {
        SaveLogin(0);
        // After 400,240 the next two clicks open addresses, which the Application stub prints
        // after (open); 400,250 then logs out.
        Run("wait 1", Bar, "wait 0.6", "click 400 240", "click 400 120", "click 400 165");
        Assert.Contains("(open) http://account.studio-games.example/index.php?action=logintry&uid=7\n", output.ToString());
        Assert.Contains("(open) http://studio-games.example/", output.ToString());
        Run("click 400 250");
        Assert.True(host.game.trial);
        Assert.Contains("Label \"Trial Account\"", Shown);
        Assert.Contains("Texture \"xx\" at 247,63", Shown);
    }

    [Fact]
    public void AReloadRestoresTrialModeAndLoginFromThePrefs()
    {
        SaveLogin(0);
        // The reload keeps the in-memory prefs, so the rebuilt scene finds the saved login and is
        // unlocked without a server.
        Run("wait 10", "reload");
        Assert.Contains("Shortcut", output.ToString());
        Assert.False(host.game.trial);
        Assert.True(host.account.loggedIn);
    }

    [Theory]
    [InlineData("SE", "se")]
    [InlineData("ZZ", "xx")]
    public void TheBarShowsTheFlagOfTheSavedCountry(string country, string flag)
    {
        var flags = Path.Combine(AppContext.BaseDirectory, "Resources", "flagsSmall");
        // se.png is a copy of xx.png, so the SE flag exists; ZZ has no file and falls back to xx.
        File.Copy(Path.Combine(flags, "xx.png"), Path.Combine(flags, "se.png"), true);
        PlayerPrefs.SetString("CC", country);
        Run("wait 0.1");
        Assert.Contains($"Texture \"{flag}\" at 247,63", Shown);
    }
}
