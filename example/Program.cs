/*
 * Plays the menu, game and end scenes through twice and prints what each step leaves behind, so
 * the console output traces the game's flow. Scenes hands Host a builder for each scene name.
 * Host.Frame starts new scripts, runs Update, resumes due coroutines and then performs any load
 * queued during that frame. The local functions share the menu, protag, player and ui variables.
 * Those variables go stale whenever Host clears the scene, so they are fetched again after each
 * load.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using static System.Console;

// Two rounds: clicks call the button methods, keys are InputAction values, contacts are messages.
Scenes.Open("MenuScene");
var menu = Object.FindObjectOfType<ButtonManager>();
void Show(string step) => WriteLine($"{step}: main menu {menu.mainMenu.enabled}, how to play {menu.howToPlayMenu.enabled}");
void Load(string step)
{
    // A click that queues a load only takes effect at the end of a frame. The first frame
    // therefore swaps the scene, and the second runs OnEnable, Start and a first Update in the new
    // one.
    Host.Frame();
    Host.Frame();
    // Fetched again so later clicks reach the new menu. In the game and end scenes no
    // ButtonManager exists, so menu stays null until End returns to the menu.
    menu = Object.FindObjectOfType<ButtonManager>();
    WriteLine($"{step}: {Host.scene} loaded");
}
Show("Menu");
menu.HowToPlayClick();
Show("How to Play");
menu.MainMenuClick();
Show("Main Menu");
menu.PlayClick();
Load("Play");

// These references belong to the first game scene only; the second round looks the protag up
// afresh.
var protag = Scenes.Get("Protag");
var player = protag.GetComponent<Player>();
var ui = Object.FindObjectOfType<UIManager>();
void Keys(string step, float x, float jump)
{
    Scenes.Press(player, x, jump);
    WriteLine($"{step}: velocity {protag.GetComponent<Rigidbody2D>().velocity}, running {protag.GetComponent<Animator>().GetBool("isRunning")}");
}
void Use(string name)
{
    var sprite = Scenes.Get(name).GetComponent<SpriteRenderer>();
    Scenes.Touch(protag, sprite.gameObject, "OnTriggerEnter2D");
    Write($"At the {name}: {sprite.sprite.name}; pressed: ");
    Scenes.Press(player, 0, 1);
    // Host.scene is printed too, because using the exit with enough keys moves on to the end
    // scene.
    WriteLine($"{sprite.sprite.name}, keys {player.GetKeyCount()}, \"{ui.keysLeft.text} {ui.keysLeftValue.text}\", {Host.scene}");
    // Jump is released and the trigger left, so the next Use starts with no key held and nothing
    // in reach.
    Scenes.Press(player, 0, 0);
    Scenes.Touch(protag, sprite.gameObject, "OnTriggerExit2D");
}
Keys("Holding right", 1, 0);
Keys("Let go", 0, 0);
Keys("Jump pressed", 0, 1);
// A second held frame shows whether holding repeats the jump; the tests expect one impulse per
// press, so y stays 8.
Keys("Jump held", 0, 1);
// At y 5 the 3-high box spans 3.5 to 6.5, well above the ground's top at 0. The jump keys below
// can therefore add nothing through a ground jump.
protag.transform.position = new Vector3(5, 5);
Scenes.Touch(protag, Scenes.Get("Ladder"), "OnCollisionEnter2D");
Keys("On the ladder, holding jump", 0, 1);
Scenes.Touch(protag, Scenes.Get("Ladder"), "OnCollisionExit2D");
Keys("Off the ladder, in the air", 0, 1);
// The exit stands here, but contacts come only from Touch's messages, not from positions.
protag.transform.position = new Vector3(12, 1.5f);
Use("Exit");
// Advancing two seconds in one frame lets the keys-left coroutine resume; the tests expect the
// text to be empty by then.
Host.Frame(2);
WriteLine($"Two seconds later: \"{ui.keysLeft.text} {ui.keysLeftValue.text}\"");
Use("Cabinet");
Use("Empty Cabinet");
// With the cabinet's key, the count now meets keysToEscape of 1, so this use is expected to end
// the game as the protag's win.
Use("Exit");
void End()
{
    // The image shows the saved winner's sprite, for example protagWin after the first round.
    WriteLine($"End screen: winner image {Object.FindObjectOfType<EndGameManager>().winnerImage.sprite.name}");
    Object.FindObjectOfType<EndGameManager>().MMClick();
    Load("Main Menu");
}
End();

menu.PlayClick();
Load("Play");
// Host.Frame inside Load performs the queued load, so the catch reaches the end screen like a win
// does.
Scenes.Touch(Scenes.Get("Protag"), Scenes.Get("Antag"), "OnCollisionEnter2D");
Load("The antag catches the protag");
End();
menu.QuitClick();
WriteLine($"Quit: quitting {Application.quitting}");

/// <summary>
/// Builds the scenes from the real classes, as scene files would, and delivers contacts.
/// </summary>
public static class Scenes
{
    public static void Open(string scene)
    {
        // Host.Load calls build, so the builder must be set before the first load.
        Host.build = Build;
        Host.Load(scene);
        Host.Frame();
    }

    /// <summary>
    /// Searches only the current scene's objects and gives null when no name matches.
    /// </summary>
    public static GameObject Get(string name) => Host.objects.Find(o => o.name == name);

    public static void Press(Player player, float x, float jump)
    {
        // Only x is driven; movement's y is always 0, and jump is the float a held key reads as.
        player.movement.value = new Vector2(x, 0);
        player.jumpInteract.value = jump;
        Host.Frame();
    }

    // Sends a contact to both objects, each with the other's collider or collision.
    public static void Touch(GameObject a, GameObject b, string message)
    {
        a.SendMessage(message, message.Contains("Trigger") ? (object)b.GetComponent<Collider2D>() : new Collision2D { gameObject = b });
        b.SendMessage(message, message.Contains("Trigger") ? (object)a.GetComponent<Collider2D>() : new Collision2D { gameObject = a });
    }

    // Sets each sprite field to a blank placeholder named after it.
    static T Sprites<T>(T script)
    {
        // For example, Cabinet's closedCabinet field gets a sprite named "closedCabinet". The
        // tests read those names back to tell which sprite is shown.
        foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(Sprite)))
        {
            field.SetValue(script, new Sprite { name = field.Name });
        }
        return script;
    }

    static GameObject Add(string name, float x, float y, float width, float height)
    {
        // Each tag equals the object's name, so tag checks see values such as "Protag" or "Antag".
        var o = new GameObject(name) { tag = name };
        o.transform.position = new Vector3(x, y);
        o.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        o.AddComponent<SpriteRenderer>();
        return o;
    }

    static void Build(string scene)
    {
        if (scene == "MenuScene")
        {
            var menu = new GameObject("Menu").AddComponent<ButtonManager>();
            menu.mainMenu = new GameObject("Main Menu").AddComponent<Canvas>();
            menu.howToPlayMenu = new GameObject("How to Play").AddComponent<Canvas>();
        }
        else if (scene == "GameScene")
        {
            var ui = new GameObject("UI").AddComponent<UIManager>();
            ui.keysLeft = new GameObject("Keys Left").AddComponent<Text>();
            ui.keysLeftValue = new GameObject("Keys Left Value").AddComponent<Text>();
            // Protag and antag get identical setups, each with its own InputAction pair, so
            // pressing for one never moves the other.
            foreach (var (name, x) in new[] { ("Protag", 0f), ("Antag", 20f) })
            {
                var o = Add(name, x, 1.5f, 1, 3);
                o.AddComponent<Rigidbody2D>();
                o.AddComponent<Animator>();
                var player = o.AddComponent<Player>();
                player.movement = new InputAction();
                player.jumpInteract = new InputAction();
                // These give the tests' numbers: running left is -1 × 5 = -5, and each jump
                // impulse is 8.
                player.moveSpeed = 5;
                player.jumpForce = 8;
            }
            // The ground's top sits at y 0, exactly where the 3-high players centred at 1.5 have
            // their feet.
            Add("Ground", 0, -0.5f, 60, 1);
            Add("Ladder", 4, 3, 1, 6).AddComponent<LadderScript>();
            foreach (var (name, x) in new[] { ("Cabinet", -4f), ("Empty Cabinet", -8f) })
            {
                var cabinet = Sprites(Add(name, x, 1, 2, 2).AddComponent<Cabinet>());
                // Only the cabinet named "Cabinet" holds a key; the other opens empty.
                cabinet.hasKey = name == "Cabinet";
                cabinet.GetComponent<SpriteRenderer>().sprite = cabinet.closedCabinet;
            }
            var exit = Sprites(Add("Exit", 12, 1.5f, 2, 3).AddComponent<Exit>());
            exit.keysToEscape = 1;
            exit.GetComponent<SpriteRenderer>().sprite = exit.closedDoor;
        }
        else
        {
            var end = Sprites(new GameObject("End").AddComponent<EndGameManager>());
            end.winnerImage = new GameObject("Winner").AddComponent<Image>();
            // The image starts as "blank" and keeps that name unless a saved winner replaces it.
            end.winnerImage.sprite = new Sprite { name = "blank" };
        }
    }
}
