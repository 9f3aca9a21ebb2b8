using System;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ScreenAndNetworkTests
{
    /// <summary>
    /// Clears every live object not kept; static state such as PlayerPrefs, the network flags and
    /// the clock still carries over between tests.
    /// </summary>
    public ScreenAndNetworkTests()
    {
        SceneManager.LoadScene("Test");
    }

    static string ActiveScene => SceneManager.GetActiveScene().name;

    [Fact]
    public void HighScoreCountsUpAndRollsInTheNames()
    {
        var logic = new GameObject("Game Logic").AddComponent<GameLogic>();
        // One frame first, so Start has run on the GameLogic before scoring.
        Engine.Run(Engine.Step);
        logic.increaseScore(3);
        logic.setNamesAndScore("AB", "C");
        var display = new GameObject("High Score").AddComponent<HighScoreDisplayer>();
        display.scoreText = new GameObject("Score Text").AddComponent<Text>();
        display.playerNameText = new GameObject("Name Text").AddComponent<Text>();
        display.gameLogic = logic.gameObject;

        // The shown score is expected to rise by one each frame and stop at the 3 scored.
        Engine.Run(Engine.Step);
        Assert.Equal("1", display.scoreText.text);
        Engine.Run(Engine.Step);
        // The names are expected to appear character by character, joined by an underscore once
        // they are done.
        Assert.Equal(("2", "ABAA"), (display.scoreText.text, display.playerNameText.text));
        Engine.Run(2);
        Assert.Equal(("3", "AB_C"), (display.scoreText.text, display.playerNameText.text));

        // A character below 'A' is not counted up to through the whole character range.
        logic.setNamesAndScore("R2", "D2");
        var digits = new GameObject("High Score").AddComponent<HighScoreDisplayer>();
        // Shares the first display's score text; only the new name text is checked.
        digits.scoreText = display.scoreText;
        digits.playerNameText = new GameObject("Name Text").AddComponent<Text>();
        digits.gameLogic = logic.gameObject;
        Engine.Run(2);
        Assert.Equal("R2_D2", digits.playerNameText.text);
    }

    [Fact]
    public void TouchPressAndReleaseSetAndClearEachSide()
    {
        var ui = new GameObject("UI").AddComponent<UIManager>();
        // With the prefab flag it is not live, so no Awake runs until Instantiate attaches the
        // copy; the memberwise copy keeps ui pointing at the same UIManager object.
        var buttons = new GameObject("Touch Buttons", true);
        buttons.AddComponent<EventTrigger>().ui = ui.gameObject;
        var trigger = Object.Instantiate(buttons, new Vector3(), Quaternion.identity).GetComponent<EventTrigger>();
        trigger.onPressLeft();
        Assert.Equal((true, false), (ui.leftActive, ui.rightActive));
        trigger.onPressRight();
        Assert.Equal((true, true), (ui.leftActive, ui.rightActive));
        trigger.onReleaseLeft();
        Assert.Equal((false, true), (ui.leftActive, ui.rightActive));
        trigger.onReleaseRight();
        Assert.Equal((false, false), (ui.leftActive, ui.rightActive));
    }

    [Fact]
    public void MenusLoadTheirScenesAndSwitchTheMusic()
    {
        var source = new GameObject("Menu Music").AddComponent<AudioSource>();
        source.gameObject.AddComponent<MenuMusicSingleton>();
        var theme = source.clip = new AudioClip { name = "KP_Music_Menutheme" };
        var menu = new GameObject("Menu Manager").AddComponent<MenuManager>();
        menu.menuMusic = new AudioClip { name = "KP_Music_Menutheme" };
        menu.deathMusic = new AudioClip { name = "KP_Music_Death" };

        menu.loadMainMenu();
        Assert.Equal("UI - Main Menu", ActiveScene);
        // The source's clip has the same name as menuMusic but is another object, and it is
        // expected to stay.
        Assert.Same(theme, source.clip);
        menu.loadGameOverMenu();
        Assert.Equal("UI - Game Over", ActiveScene);
        Assert.Same(menu.deathMusic, source.clip);
        Assert.True(source.isPlaying);
        // Cleared, so the next check shows that the main menu starts the music again.
        source.isPlaying = false;
        menu.loadMainMenu();
        Assert.Same(menu.menuMusic, source.clip);
        Assert.True(source.isPlaying);

        foreach (var (load, scene) in new (Action, string)[] {
            (menu.loadCreditsMenu, "UI - Credits"), (menu.loadControlsMenu, "UI - Controls"),
            (menu.loadHighScoreMenu, "UI - Highscore"), (menu.loadPlay, "Play"),
            (menu.loadEnterNameMenu, "UI - Enter Name"), (menu.loadSelectGameTypeMenu, "UI - Game Type Menu") })
        {
            load();
            Assert.Equal(scene, ActiveScene);
        }
    }

    [Fact]
    public void ConnectionWaitTimesOutOnceAndALaterWaitGetsItsFullTime()
    {
        var stdout = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // Splitting the log on the message gives one more piece than there are timeouts.
        int TimeOuts() => log.ToString().Split("OperationCanceledException: The request has timed out.").Length - 1;
        try
        {
            var prep = new GameObject("Host Client Prep").AddComponent<HostClientPrep>();
            Engine.Run(1);
            Assert.Equal(0, TimeOuts());
            void WaitAndTimeOut(int timeOuts)
            {
                prep.setWaitingForConnection();
                // The wait must still hold at 0.2 s and must be over, with one more timeout
                // logged, by 0.3 s.
                Engine.Run(0.2f);
                Assert.True(prep.waitingForConnection);
                Engine.Run(0.1f);
                Assert.False(prep.waitingForConnection);
                Assert.Equal(timeOuts, TimeOuts());
            }
            WaitAndTimeOut(1);
            // Another 0.3 s must log nothing, so each wait times out once.
            Engine.Run(0.3f);
            Assert.Equal(1, TimeOuts());
            WaitAndTimeOut(2);
        }
        finally
        {
            // Restores the console so later output is not captured.
            Console.SetOut(stdout);
        }
    }

    [Fact]
    public void HostAndClientStartTheirPartsAndExitGameStopsBoth()
    {
        var network = new GameObject("Network Manager");
        var manager = network.AddComponent<NetworkManager>();
        var game = network.AddComponent<MyNetworkManager>();

        game.Start_AsHost();
        Assert.True(NetworkServer.active && NetworkClient.active);
        Assert.Equal(("Host", "Play"), (PlayerPrefs.GetString("ClientType"), ActiveScene));
        // StartClient connects a new client to networkAddress and networkPort, which are localhost
        // and 7777 by default.
        Assert.Equal((manager.networkAddress, manager.networkPort), (manager.client.serverIp, manager.client.serverPort));
        MyNetworkManager.ExitGame();
        // Both flags are static and shared by all tests, so a later test starts with them off.
        Assert.False(NetworkServer.active || NetworkClient.active);

        game.Start_AsClient();
        Assert.True(NetworkClient.active);
        Assert.False(NetworkServer.active);
        Assert.Equal("Client", PlayerPrefs.GetString("ClientType"));
        MyNetworkManager.ExitGame();
        Assert.False(NetworkClient.active);
    }

    [Fact]
    public void SyncRequestsAlternateAndAHostExistsOnlyOnceSet()
    {
        var game = new GameObject("Network Manager").AddComponent<MyNetworkManager>();
        // Three calls in order on a new manager: the first answers true, and each later one flips.
        Assert.Equal(new[] { true, false, true }, new[] { game.onSyncRequest(), game.onSyncRequest(), game.onSyncRequest() });
        Assert.False(game.isHostExists());
        game.setHost(new GameObject("Host").AddComponent<Player>());
        Assert.True(game.isHostExists());
    }
}
