/*
 * An exit door. Entering its trigger highlights it and registers it with the Player. Interacting
 * ends the game as a protagonist win once enough keys are held, and otherwise shows how many keys
 * remain.
 */
using UnityEngine;
using UnityEngine.UI;

public class Exit : Interactable
{
    public int keysToEscape;
    public Sprite closedDoor;
    public Sprite highlightedDoor;
    Player protag;
    SpriteRenderer sprRen;
    UIManager uIMan;
    // Start is called before the first frame update
    void Start()
    {
        sprRen = gameObject.GetComponent<SpriteRenderer>();
        uIMan = FindObjectOfType<UIManager>();
    }

    public override void Interact()
    {
        if (protag.GetKeyCount() >= keysToEscape)
        {
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            uIMan.ProtagWin();
        }
        else
        {
            // For example, with keysToEscape at 3 and 1 key held, this shows 2.
            uIMan.DisplayRemainingKeys(keysToEscape - protag.GetKeyCount());
            // Clearing the interactable stops held input from repeating the message every frame.
            // The door reacts again only after the protagonist leaves and re-enters its trigger.
            protag.ClearInteractable();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Protag")
        {
            protag = collision.gameObject.GetComponent<Player>();
            sprRen.sprite = highlightedDoor;
            protag.SetInteractable(this);
        }

    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Protag")
        {
            sprRen.sprite = closedDoor;
            protag.ClearInteractable();
        }
    }
}
