/*
 * Plays the settings panel through the player and restarts on the same folder to check what was
 * kept. Restarts enter through the login frame and wait eight seconds instead of using ToMenu. The
 * platform test runs in process and sets the SDK platform back to none in finally, so later tests
 * start without it. The debug test writes a profile in process and copies it into a player's
 * folder.
 */
using System;
using System.IO;
using System.Reflection;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// The settings panel as a player runs it: the volume, the CD-key panel, About, the debug window
/// and the analytics lines; and About on the China Telecom platform, which only the SDK sets.
/// </summary>
public class SettingsTests
{
    private static readonly string[] OpenSet = { "tap btn_set", "wait 1" };

    private static readonly string[] OpenChange = { "tap btn_set", "wait 1", "tap but_change", "wait 1" };

    /// <summary>
    /// The profile in the player's data folder, read as the game reads it.
    /// </summary>
    private static JsonData ReadUser(string folder)
    {
        // CachePlayerDataPath is pointed at the player's folder so that LsTools reads from there.
        // The finally block restores it even if reading or parsing throws.
        string own = GameTools.CachePlayerDataPath;
        GameTools.CachePlayerDataPath = folder;
        try
        {
            return JsonMapper.ToObject(LsTools.ReadFile("userDate.json"));
        }
        finally
        {
            GameTools.CachePlayerDataPath = own;
        }
    }

    [Fact]
    public void VolumeIsSavedAndAppliedAgainAfterARestart()
    {
        string folder = PlayerRun.NewDataFolder();
        // The slider starts at the profile default of 0.75 and is moved to 0.3.
        string output = PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, OpenSet,
            new[] { "show pic_bg/slide", "slide pic_bg/slide 0.3", "wait 1", "show pic_bg/slide", "quit" }));

        Assert.Contains("UI-Set(Clone)/pic_bg/slide slider=0.75", output);
        Assert.Contains("UI-Set(Clone)/pic_bg/slide slider=0.3", output);
        // The volume is kept both in userDate.json and in GameData's VoiceValue.
        Assert.Equal(0.3, (double)ReadUser(folder)["musicValue"], 3);
        Assert.Equal(0.3f, PlayerRun.SavedGame(folder).VoiceValue, 3);

        string again = PlayerRun.Run(folder, PlayerRun.Concat(new[] { "wait 1", "tap Pic_LoginFrame/Enter", "wait 8" }, OpenSet,
            new[] { "show pic_bg/slide", "quit" }));
        Assert.Contains("UI-Set(Clone)/pic_bg/slide slider=0.3", again);
    }

    [Fact]
    public void CDKeyGrantsItsRowOnceAndIsKeptAfterARestart()
    {
        string folder = PlayerRun.NewDataFolder();
        // The same box is tried four times: empty, an unknown key, a valid key, then that key
        // again.
        string output = PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, OpenChange, new[]
        {
            "tap but_yes", "wait 1", "show Lab_text", "tap btn_ok",
            "type pic_bg/pic_frame NOSUCH", "tap but_yes", "wait 1", "show Lab_text", "tap btn_ok",
            "type pic_bg/pic_frame CARGIFT2024", "tap but_yes", "wait 1", "show Lab_text", "tap btn_ok", "show top",
            "tap but_yes", "wait 1", "show Lab_text", "quit",
        }));

        // shown[0] is the text before the first show; shown[1] to shown[4] follow each of the four
        // shows.
        string[] shown = output.Split(new[] { "> show Lab_text" }, StringSplitOptions.None);
        Assert.Contains("Lab_text label=\"请输入兑换码!\"", shown[1]);
        Assert.Contains("Lab_text label=\"兑换码错误\"", shown[2]);
        Assert.Contains("[FFF700FF]1000金币200钻石!", shown[3]);
        // The key adds 1000 gold to the starting 500, giving 1500, and 200 gems to 0.
        Assert.Contains("pic_gold/Lab_number label=\"1500\"", shown[3]);
        Assert.Contains("pic_gem/Lab_number label=\"200\"", shown[3]);
        Assert.Contains("Lab_text label=\"兑换码已被兑换!\"", shown[4]);

        string again = PlayerRun.Run(folder, PlayerRun.Concat(new[] { "wait 1", "tap Pic_LoginFrame/Enter", "wait 8" }, OpenChange,
            new[] { "type pic_bg/pic_frame CARGIFT2024", "tap but_yes", "wait 1", "show Lab_text", "show top", "quit" }));
        // After a restart the key is still marked as used and the gold is not granted again.
        Assert.Contains("Lab_text label=\"兑换码已被兑换!\"", again);
        Assert.Contains("pic_gold/Lab_number label=\"1500\"", again);
    }

    [Fact]
    public void AboutOpensAndClosesWithoutTheTelecomLabel()
    {
        // The login screen is shown before ToMenu so its closeguide and about objects can be
        // checked.
        string output = PlayerRun.Run(PlayerRun.NewDataFolder(), PlayerRun.Concat(new[] { "wait 1", "show UILogin(Clone)" },
            PlayerRun.ToMenu, OpenSet, new[]
        {
            "tap but_about", "wait 1", "show Panel_Second", "tap pic_bg/but_close", "wait 1", "show Panel_Second", "quit",
        }));

        Assert.Contains("UILogin(Clone)/closeguide", output);
        Assert.DoesNotContain("UILogin(Clone)/about", output);
        string[] shown = output.Split(new[] { "> show Panel_Second" }, StringSplitOptions.None);
        Assert.Contains("Panel_Second/UI-about(Clone)/pic_bg/but_close", shown[1]);
        Assert.DoesNotContain("Lab_exeception", shown[1]);
        // Only the text up to the next command echo is checked; after the close nothing under
        // Panel_Second remains.
        Assert.DoesNotContain("UI-", shown[2].Split('>')[0]);
    }

    [Fact]
    public void OnTheTelecomPlatformAboutAndTheLoginsAboutShowTheLabel()
    {
        InProcessGame.NewRun(true);
        zSDKInterface.instance.SetSDKPlatform(zSDKInterface.SDKPlatform.enDX);
        try
        {
            new GameObject("GameMuisc").AddComponent<GameMusic>();
            GameObject panel = new GameObject("Panel");
            GameObject login = NGUITools.AddChild(panel, Resources.Load("Prefabs/UI/UILogin") as GameObject);
            GameObject about = NGUITools.AddChild(panel, Resources.Load("Prefabs/UI/UI-about") as GameObject);
            // One frame lets the new panels start and read the platform.
            EngineLoop.RunFrame();

            Assert.True(about.transform.Find("pic_bg/Lab_exeception").gameObject.activeSelf);
            Assert.True(login.transform.Find("about").gameObject.activeSelf);
            // The login's about button adds UI-about under the login object, which also shows the
            // label.
            login.transform.Find("about").SendMessage("OnClick");
            Assert.True(login.transform.Find("UI-about(Clone)/pic_bg/Lab_exeception").gameObject.activeSelf);
        }
        finally
        {
            zSDKInterface.instance.SetSDKPlatform(zSDKInterface.SDKPlatform.enNone);
        }
    }

    [Fact]
    public void DebugWindowOpensAfterEightSecondsOnlyWhenTheProfileAsks()
    {
        InProcessGame.NewRun(true);
        DataManager manager = DataManager.GetInstance();
        manager.ReceiveData(NetCommand.ELoginUser, null);
        manager.SaveUser("GameDebug", 1);
        string folder = PlayerRun.NewDataFolder();
        // The profile written in process is copied so the player starts with GameDebug set.
        File.Copy(Path.Combine(InProcessGame.DataFolder, "userDate.json"), Path.Combine(folder, "userDate.json"));
        GameDebug window = GameDebug.getInstace();
        Debug.Log("a line");
        // Reflection reads the private logdatas list to show that a Debug.Log line reaches the
        // window.
        Assert.NotEmpty((System.Collections.IList)typeof(GameDebug).GetField("logdatas", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window));

        // At seven seconds the window is not shown yet; at nine it is.
        string output = PlayerRun.Run(folder, "wait 7", "show GameDebug", "wait 2", "show GameDebug", "quit");
        string[] shown = output.Split(new[] { "> show GameDebug" }, StringSplitOptions.None);
        Assert.DoesNotContain("GameDebug", shown[1].Split('>')[0]);
        Assert.Contains("\nGameDebug", shown[2]);

        // Without the GameDebug flag, no window appears even after nine seconds.
        string without = PlayerRun.Run(PlayerRun.NewDataFolder(), "wait 9", "show GameDebug", "quit");
        Assert.DoesNotContain("\nGameDebug", without);
    }

    [Fact]
    public void AnalyticsPrintTheLoginAndTheTutorialLevelsBegin()
    {
        string output = PlayerRun.Run(PlayerRun.NewDataFolder(), "wait 1", "tap Pic_LoginFrame/Enter", "wait 1", "quit");

        Assert.Contains("DataEye DCEvent.onEvent login", output);
        Assert.Contains("DataEye DCLevels.begin 201", output);
        // The login event is printed before the first tap echo, so it is logged before Enter is
        // tapped.
        Assert.True(output.IndexOf("DataEye DCEvent.onEvent login", StringComparison.Ordinal) < output.IndexOf("> tap", StringComparison.Ordinal));
    }
}
