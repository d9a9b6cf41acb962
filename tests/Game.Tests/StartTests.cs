/*
 * Checks each start stage as the player prints it: the login screen, the menu's starting values,
 * the tutorial level on first Enter, the save files and a damaged save, a version notice served by
 * a local HTTP listener, and the exit dialog. Most checks run a script through PlayerRun and
 * search its output, where each command is echoed as a "> " line before whatever it printed.
 * Splitting or comparing positions at those echoes ties a result to the step that produced it. The
 * last two tests call LocalData and GameData in process instead.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using Xunit;

/// <summary>
/// The start: boot to login, login to the menu, the tutorial's first level, saved progress, the
/// version notice and the exit dialog, as a player runs them; and the start-up rules.
/// </summary>
public class StartTests
{
    /// <summary>
    /// Prefixing this full path makes the checks match the exact menu objects under UI_Root, not
    /// any object with the same tail.
    /// </summary>
    private const string Menu = "UI_Root/Anchor/Panel_Main/UI-Main(Clone)/UI-Main_new(Clone)/";

    [Fact]
    public void BootShowsTheLoginScreen()
    {
        string output = PlayerRun.Run(PlayerRun.NewDataFolder(), "wait 1", "show Panel_Main", "quit");

        Assert.Contains("SetFirst", output);
        Assert.Contains("Panel_Main/UILogin(Clone)/Pic_LoginFrame/Enter", output);
    }

    [Fact]
    public void LoginReachesTheMenuWithTheGamesValues()
    {
        string output = PlayerRun.Run(PlayerRun.NewDataFolder(), PlayerRun.Concat(PlayerRun.ToMenu,
            new[] { "show top", "show ICON/name", "show change/num", "quit" }));

        // A new save reaches the menu with 500 gold, 0 gems and 3 in change/num.
        Assert.Contains(Menu + "top/pic_gold/Lab_number label=\"500\"", output);
        Assert.Contains(Menu + "top/pic_gem/Lab_number label=\"0\"", output);
        Assert.Contains(Menu + "ICON/name label=\"新手\"", output);
        Assert.Contains(Menu + "change/num label=\"3\"", output);
        // The check also fails if any exception is logged while reaching the menu.
        Assert.DoesNotContain("LogException", output);
    }

    [Fact]
    public void FirstEnterStartsTheTutorialLevel()
    {
        string output = PlayerRun.Run(PlayerRun.NewDataFolder(), "wait 1", "tap Pic_LoginFrame/Enter", "wait 1", "show Panel_Loading", "quit");

        // A fresh save goes from Enter straight into level 201 behind the loading panel, not to
        // the menu.
        Assert.Contains("ToLevel 201", output);
        Assert.Contains("Panel_Loading/UILoading(Clone)", output);
    }

    [Fact]
    public void ProgressIsSavedAndADamagedSaveStillStarts()
    {
        string folder = PlayerRun.NewDataFolder();
        // The first run only reaches the menu and quits, which is enough for both save files to
        // exist.
        PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, new[] { "quit" }));
        Assert.True(File.Exists(Path.Combine(folder, "GameData.bin")));
        Assert.True(File.Exists(Path.Combine(folder, "userDate.json")));

        // The second run on the same folder is not sent to level 201 again and reads back the 500
        // gold.
        string again = PlayerRun.Run(folder, "wait 1", "tap Pic_LoginFrame/Enter", "wait 8", "show pic_gold/Lab_number", "quit");
        Assert.DoesNotContain("ToLevel 201", again);
        Assert.Contains("pic_gold/Lab_number label=\"500\"", again);

        // The save is replaced with text that is not a valid save. The next run must still reach
        // the menu with the starting 500 gold.
        File.WriteAllText(Path.Combine(folder, "GameData.bin"), "damaged");
        string damaged = PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, new[] { "show pic_gold/Lab_number", "quit" }));
        Assert.Contains("pic_gold/Lab_number label=\"500\"", damaged);
    }

    [Fact]
    public void VersionNoticeShowsTheServersTextAndOpensItsUrl()
    {
        // With no server listening, five seconds pass with no dialog and no logged exception.
        string quiet = PlayerRun.Run(PlayerRun.NewDataFolder(), "wait 5", "show Panel_Dialog", "quit");
        Assert.DoesNotContain("CommonDialog", quiet);
        Assert.DoesNotContain("LogException", quiet);

        using (HttpListener server = new HttpListener())
        {
            server.Prefixes.Add("http://127.0.0.1:8765/");
            server.Start();
            // Only the first request is answered, with state "1", the notice text and a url on the
            // same listener.
            server.BeginGetContext(result =>
            {
                HttpListenerContext context = server.EndGetContext(result);
                byte[] body = Encoding.UTF8.GetBytes("{\"state\":\"1\",\"text\":\"Version 2 is out\",\"url\":\"http://127.0.0.1:8765/get\"}");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }, null);

            // The dialog panel is shown twice, once after 2 seconds and again after 5, then its ok
            // button is tapped.
            string output = PlayerRun.Run(PlayerRun.NewDataFolder(), "wait 2", "show Panel_Dialog", "wait 3", "show Panel_Dialog", "tap btn_ok", "wait 1", "quit");

            // The notice must come after the "> wait 3" echo, so it appears only in the second
            // show. If it never appears, IndexOf gives -1 and the check fails.
            int notice = output.IndexOf("CommonDialog(Clone)/Lab_text label=\"Version 2 is out\"", StringComparison.Ordinal);
            Assert.True(notice > output.IndexOf("> wait 3", StringComparison.Ordinal));
            // Tapping btn_ok opens the url the server sent.
            Assert.Contains("OpenURL http://127.0.0.1:8765/get", output);
        }
    }

    [Fact]
    public void ExitDialogPausesResumesAndQuitsWithASave()
    {
        string folder = PlayerRun.NewDataFolder();
        string output = PlayerRun.Run(folder, PlayerRun.Concat(PlayerRun.ToMenu, new[]
        {
            "key Escape", "wait 1", "show Panel_Dialog", "tap but_no", "wait 1", "show Panel_Dialog",
            "key Home", "wait 1", "tap but_yes", "wait 1", "show Panel_Main",
        }));

        // Splitting at the echoes puts the first show's output, after Escape, in parts[1] and the
        // second, after but_no, in parts[2].
        string[] parts = output.Split(new[] { "> show Panel_Dialog" }, StringSplitOptions.None);
        Assert.Contains("Panel_Dialog/UI-exit(Clone)/pic_bg/but_yes", parts[1]);
        // Cutting parts[2] at the next '>' keeps only that show's lines, so the exit dialog must
        // be closed by but_no.
        Assert.DoesNotContain("UI-exit", parts[2].Split('>')[0]);
        // After Home, but_yes quits: OnApplicationQuit is logged, the last show is never reached,
        // and the quit leaves a save behind.
        Assert.Contains("OnApplicationQuit", output);
        Assert.DoesNotContain("> show Panel_Main", output);
        Assert.True(File.Exists(Path.Combine(folder, "GameData.bin")));
    }

    [Fact]
    public void AMissingTableStopsTheRead()
    {
        // Requiring the in-process data folder first means the failure below comes only from the
        // missing table.
        Assert.NotNull(InProcessGame.DataFolder);

        // Any exception type passes, so the read only has to stop rather than return data.
        Assert.ThrowsAny<Exception>(() => LocalData.LoadDataByFile("LocalData/NoSuchTable"));
    }

    [Fact]
    public void ANewDayAtLoginRefreshesTheDailyDataOnce()
    {
        InProcessGame.NewRun(true);
        GameData.GetInstance().Init();
        GameData data = GameData.GetInstance();
        // The first call records today as the login day. GoldPlayNum is then zeroed so that any
        // later refresh shows up.
        data.LoginDayIsChange();
        int day = data.OnGameDay;
        data.GoldPlayNum = 0;

        // A second call on the same day refreshes nothing, so GoldPlayNum stays 0.
        data.LoginDayIsChange();
        Assert.Equal(0, data.GoldPlayNum);

        // LoginDay is a private yyyy-MM-dd string. Setting it to yesterday makes the next call see
        // a new day.
        typeof(GameData).GetField("LoginDay", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(data, DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
        data.LoginDayIsChange();
        // The new-day refresh puts GoldPlayNum back to 2 and advances OnGameDay by one.
        Assert.Equal(2, data.GoldPlayNum);
        Assert.Equal(day + 1, data.OnGameDay);
    }
}
