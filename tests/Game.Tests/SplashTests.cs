/*
 * Drives the Splash scene through the test engine and checks where it routes: new players to
 * Tutorial_0, registered ones to MenuScene, a differing server version to the update screen, no
 * service to the error screen. Each test loads the scene, runs it, then polls until the expected
 * screen or scene appears.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// J1, J2: the splash's version check and routing, in the Splash scene as the start builds it.
public class SplashTests : GameTest
{
    /// <summary>
    /// Looked up on every access, so after each Load it finds the freshly loaded scene's
    /// SplashScript.
    /// </summary>
    static SplashScript Splash { get { return UnityEngine.Object.FindObjectOfType<SplashScript>(); } }

    static bool InScene(string name) { return SceneManager.GetActiveScene().name == name; }

    /// <summary>
    /// useMultiAccounts is static on PlayerData, so it is reset here to keep the chooser off for
    /// later tests.
    /// </summary>
    public override void Dispose() { base.Dispose(); PlayerData.useMultiAccounts = false; }

    /// <summary>The splash with the developers' switch on: the chooser after the version check, its n-th button.</summary>
    static Button Account(int n)
    {
        Load("Splash");
        Run(6f);
        Assert.True(RunUntil(() => Splash.chooseAccountScreen.activeSelf));
        return Splash.chooseAccountScreen.GetComponentsInChildren<Button>()[n];
    }

    [Fact]
    public void ANewPlayerIsSentToTheFirstTutorialAndARegisteredOneToTheMenu()
    {
        StartWebService();
        Load("Splash");
        Run(6f);
        Assert.True(RunUntil(() => InScene("Tutorial_0")));

        PlayerData.IsRegistered = true;
        Load("Splash");
        Run(6f);
        Assert.True(RunUntil(() => InScene("MenuScene")));
    }

    [Fact]
    public void AnotherVersionOnTheServerShowsTheUpdateScreen()
    {
        // The server version is set one above the client's, and cleared in the finally so later
        // tests start the service without it.
        Environment.SetEnvironmentVariable("GAME_VERSION", (PlayerData.version + 1).ToString());
        try { StartWebService(); }
        finally { Environment.SetEnvironmentVariable("GAME_VERSION", null); }
        Load("Splash");
        Run(6f);
        Assert.True(RunUntil(() => Splash.updateScreen.activeSelf));
        Assert.True(InScene("Splash"));
    }

    [Fact]
    public void NoWebServiceShowsTheErrorScreen()
    {
        // No web service is started in this test.
        Load("Splash");
        Run(6f);
        Assert.True(RunUntil(() => Splash.errorScreen.activeSelf));
        Assert.False(Splash.updateScreen.activeSelf);
    }

    [Fact]
    public void TheAccountChooserWipesThePlayerOrSignsInTheTypedName()
    {
        StartWebService();
        PlayerData.useMultiAccounts = true;
        PlayerData.Points = 500;
        // The points set just above must drop to 0 after clicking button 0.
        Account(0).OnPointerClick(null);
        Engine.Step(0.02f);
        Assert.True(InScene("Tutorial_0"));
        Assert.Equal(0u, PlayerData.Points);

        // Button 5 uses whatever inputName holds when clicked, so the name is typed after Account
        // returns.
        var typed = Account(5);
        Splash.inputName.text = "Zed";
        typed.OnPointerClick(null);
        Engine.Step(0.02f);
        Assert.True(InScene("MenuScene"));
        Assert.Equal("Zed", PlayerData.MyName);
        Assert.True(PlayerData.IsRegistered);
    }
}
