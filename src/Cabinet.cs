/*
 * A cabinet the protagonist can open once. Entering its trigger highlights it and registers it
 * with the Player, and leaving restores the closed look. Interacting opens it for good and grants
 * a key if hasKey is set.
 */
using UnityEngine;

public class Cabinet : Interactable
{
    public Sprite closedCabinet;
    public Sprite highlightedCabinet;
    public Sprite openKeyCabinet;
    public Sprite openNoKeyCabinet;
    public bool hasKey;
    bool isOpen;
    Player protag;
    SpriteRenderer sprRen;
    // Start is called before the first frame update
    void Start()
    {
        sprRen = gameObject.GetComponent<SpriteRenderer>();
    }

    public override void Interact()
    {
        // Clearing the interactable first stops the held jump/interact input from calling Interact
        // again on the next frame.
        protag.ClearInteractable();
        // isOpen makes both trigger handlers skip, so they no longer change the sprite or the
        // Player's target.
        isOpen = true;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        if (hasKey)
        {
            protag.AddKey();
            sprRen.sprite = openKeyCabinet;
        }
        else
        {
            sprRen.sprite = openNoKeyCabinet;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Protag" && !isOpen)
        {
            protag = collision.gameObject.GetComponent<Player>();
            sprRen.sprite = highlightedCabinet;
            protag.SetInteractable(this);
        }
        
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Protag" && !isOpen)
        {
            sprRen.sprite = closedCabinet;
            protag.ClearInteractable();
        }
    }
}
