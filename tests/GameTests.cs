/*
 * Checks one behaviour of the game's scripts per test, in scenes built by Scenes, by asserting on
 * velocities, sprite names, UI text, the saved winner and the current scene. xUnit builds a new
 * instance for each test, so the constructor opens a fresh game scene every time and caches the
 * protag, its Player and its body. PlayerPrefs and Application.quitting are static, so their
 * values outlive each test.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job in the example's scenes; one class, so none run at once.
/// </summary>
public class GameTests
{
    readonly GameObject protag;
    readonly Player player;
    readonly Rigidbody2D body;

    public GameTests()
    {
        Scenes.Open("GameScene");
        protag = Scenes.Get("Protag");
        player = protag.GetComponent<Player>();
        body = protag.GetComponent<Rigidbody2D>();
    }

    static string Sprite(string name) => Scenes.Get(name).GetComponent<SpriteRenderer>().sprite.name;

    /// <summary>
    /// Both texts are joined with no space, giving "Keys left:2" for example; two null texts join
    /// to "".
    /// </summary>
    static string KeysLeft() => Object.FindObjectOfType<UIManager>().keysLeft.text + Object.FindObjectOfType<UIManager>().keysLeftValue.text;

    [Fact]
    public void MenuSwapsCanvasesPlaysAndQuits()
    {
        Scenes.Open("MenuScene");
        var menu = Object.FindObjectOfType<ButtonManager>();
        (bool, bool) Shown() => (menu.mainMenu.enabled, menu.howToPlayMenu.enabled);
        Assert.Equal((true, false), Shown());
        menu.HowToPlayClick();
        Assert.Equal((false, true), Shown());
        menu.MainMenuClick();
        Assert.Equal((true, false), Shown());
        menu.QuitClick();
        Assert.True(Application.quitting);
        menu.PlayClick();
        // PlayClick's load takes effect at the end of this frame.
        Host.Frame();
        Assert.Equal("GameScene", Host.scene);
    }

    [Fact]
    public void RunningSetsHorizontalVelocityUntilReleased()
    {
        // Starting with y at 3 shows that running sets only x: -1 × moveSpeed 5 gives -5, and y
        // keeps its 3.
        body.velocity = new Vector2(0, 3);
        Scenes.Press(player, -1, 0);
        Assert.Equal((new Vector2(-5, 3), true), (body.velocity, protag.GetComponent<Animator>().GetBool("isRunning")));
        Scenes.Press(player, 0, 0);
        Assert.Equal((new Vector2(0, 3), false), (body.velocity, protag.GetComponent<Animator>().GetBool("isRunning")));
    }

    [Fact]
    public void JumpAddsForceOncePerPressAndOnlyOnGround()
    {
        Scenes.Press(player, 0, 1);
        // Holding jump for a second frame must add nothing, so y is one jumpForce, 8.
        Scenes.Press(player, 0, 1);
        Assert.Equal(8, body.velocity.y);
        Scenes.Press(player, 0, 0);
        // At y 10 the protag is far off the ground, so a fresh press leaves y at 8.
        protag.transform.position = new Vector3(0, 10);
        Scenes.Press(player, 0, 1);
        Assert.Equal(8, body.velocity.y);
    }

    [Fact]
    public void LadderAddsForceEveryFrameWhileTouched()
    {
        // Both players are checked, so the ladder must work for the antag as well as the protag.
        foreach (var climber in new[] { protag, Scenes.Get("Antag") })
        {
            var climbing = climber.GetComponent<Player>();
            climber.transform.position = new Vector3(5, 5);
            Scenes.Touch(climber, Scenes.Get("Ladder"), "OnCollisionEnter2D");
            Scenes.Press(climbing, 0, 1);
            Scenes.Press(climbing, 0, 1);
            Scenes.Touch(climber, Scenes.Get("Ladder"), "OnCollisionExit2D");
            Scenes.Press(climbing, 0, 1);
            // Two frames on the ladder add 8 each, making 16. The held press after leaving adds
            // nothing.
            Assert.Equal(16, climber.GetComponent<Rigidbody2D>().velocity.y);
        }
    }

    [Fact]
    public void CabinetHighlightsForProtagAndOpensOnce()
    {
        var cabinet = Scenes.Get("Cabinet");
        // The antag entering the trigger must leave the cabinet closed; only the protag highlights
        // it.
        Scenes.Touch(Scenes.Get("Antag"), cabinet, "OnTriggerEnter2D");
        Assert.Equal("closedCabinet", Sprite("Cabinet"));
        Scenes.Touch(protag, cabinet, "OnTriggerEnter2D");
        Assert.Equal("highlightedCabinet", Sprite("Cabinet"));
        Scenes.Touch(protag, cabinet, "OnTriggerExit2D");
        Assert.Equal("closedCabinet", Sprite("Cabinet"));
        Scenes.Touch(protag, cabinet, "OnTriggerEnter2D");
        Scenes.Press(player, 0, 1);
        Assert.Equal(("openKeyCabinet", 1), (Sprite("Cabinet"), player.GetKeyCount()));
        // Entering an opened cabinet again must not highlight it, so the open sprite stays.
        Scenes.Touch(protag, cabinet, "OnTriggerEnter2D");
        Assert.Equal("openKeyCabinet", Sprite("Cabinet"));
        Scenes.Touch(protag, Scenes.Get("Empty Cabinet"), "OnTriggerEnter2D");
        Scenes.Press(player, 0, 1);
        // The empty cabinet opens without a key, so the count stays 1.
        Assert.Equal(("openNoKeyCabinet", 1), (Sprite("Empty Cabinet"), player.GetKeyCount()));
    }

    [Fact]
    public void ExitShowsKeysLeftUntilEnoughThenProtagWins()
    {
        var exit = Scenes.Get("Exit");
        // With 1 key and 3 needed, the message reads 3 - 1 = 2 left.
        exit.GetComponent<Exit>().keysToEscape = 3;
        player.AddKey();
        Scenes.Touch(protag, exit, "OnTriggerEnter2D");
        Scenes.Press(player, 0, 1);
        Assert.Equal("Keys left:2", KeysLeft());
        Host.Frame(2);
        Assert.Equal("", KeysLeft());
        // Now 3 keys meet the 3 needed, so using the exit is expected to save "protag" and load
        // the end scene.
        player.AddKey();
        player.AddKey();
        Scenes.Touch(protag, exit, "OnTriggerEnter2D");
        Scenes.Press(player, 0, 1);
        Assert.Equal(("protag", "EndGameScene"), (PlayerPrefs.GetString("winner", null), Host.scene));
    }

    [Fact]
    public void SecondKeysLeftMessageStaysTwoSeconds()
    {
        Scenes.Touch(protag, Scenes.Get("Exit"), "OnTriggerEnter2D");
        Scenes.Press(player, 0, 1);
        Scenes.Touch(protag, Scenes.Get("Exit"), "OnTriggerEnter2D");
        // Counting from the first showing at time T, the text must still read at T+2 and be gone
        // by T+3.5. The second contact therefore restarts the two-second wait.
        Host.Frame(1.5f);
        Host.Frame(0.5f);
        Assert.Equal("Keys left:1", KeysLeft());
        Host.Frame(1.5f);
        Assert.Equal("", KeysLeft());
    }

    [Fact]
    public void ProtagTouchingAntagEndsTheGame()
    {
        Scenes.Touch(protag, Scenes.Get("Antag"), "OnCollisionEnter2D");
        // The catch queues the end scene, and this frame performs the load.
        Host.Frame();
        Assert.Equal(("antag", "EndGameScene"), (PlayerPrefs.GetString("winner", null), Host.scene));
    }

    [Fact]
    public void EndScreenShowsTheSavedWinnerAndGoesBack()
    {
        // Each saved winner maps to an image named after it, for example "antag" gives "antagWin".
        foreach (var winner in new[] { "protag", "antag" })
        {
            PlayerPrefs.SetString("winner", winner);
            Scenes.Open("EndGameScene");
            Assert.Equal(winner + "Win", Object.FindObjectOfType<EndGameManager>().winnerImage.sprite.name);
        }
        // Although "antag" was just saved, the test expects the end screen opened after a game
        // scene to keep its blank image.
        Scenes.Open("GameScene");
        Scenes.Open("EndGameScene");
        Assert.Equal("blank", Object.FindObjectOfType<EndGameManager>().winnerImage.sprite.name);
        Object.FindObjectOfType<EndGameManager>().MMClick();
        Host.Frame();
        Assert.Equal("MenuScene", Host.scene);
    }
}
