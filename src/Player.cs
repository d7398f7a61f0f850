/*
 * Moves a character from two input actions. Horizontal velocity follows the movement axis, and the
 * jump/interact action either calls the registered Interactable, jumps on a fresh press when
 * grounded, or pushes upward on a ladder. Cabinet, Exit and LadderScript set the interactable and
 * the ladder flag from their callbacks, and wins go through UIManager.
 */
using UnityEngine;
using UnityEngine.InputSystem;



public class Player : MonoBehaviour
{
    public InputAction movement, jumpInteract;
    public float jumpForce, moveSpeed;

    Rigidbody2D body;
    int numKeys;
    float previousFrameJumpInteractInput;
    UIManager uIMan;
    Interactable interactable;
    bool onLadder;
    Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        body = GetComponent<Rigidbody2D>();
        numKeys = 0;
        previousFrameJumpInteractInput = 0;
        uIMan = FindObjectOfType<UIManager>();
        onLadder = false;
        anim = GetComponent<Animator>();
    }

    public void SetInteractable(Interactable inter)
    {
        interactable = inter;
    }

    public void ClearInteractable()
    {
        interactable = null;
    }

    public void AddKey()
    {
        numKeys++;
    }

    public int GetKeyCount()
    {
        return numKeys;
    }

    public void UIProtagWin()
    {
        uIMan.ProtagWin();
    }

    public void UIAntagWin()
    {
        uIMan.AntagWin();
    }

    private void OnEnable()
    {
        movement.Enable();
        jumpInteract.Enable();
    }

    private void OnDisable()
    {
        movement.Disable();
        jumpInteract.Disable();
    }

    public void SetOnLadder(bool onLad)
    {
        onLadder = onLad;
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 moveInput = movement.ReadValue<Vector2>();
        float jumpOrInteract = jumpInteract.ReadValue<float>();

        if(moveInput.x != 0)
        {
            body.velocity = new Vector2(moveInput.x * moveSpeed, body.velocity.y);
            anim.SetBool("isRunning", true);
        }
        else
        {
            body.velocity = new Vector2(0, body.velocity.y);
            anim.SetBool("isRunning", false);
        }

        // An Interactable in range takes the press instead of a jump, and it is called on every
        // frame the input is held.
        if (interactable != null && jumpOrInteract != 0)
        {
            interactable.Interact();
        }
        else if (Physics2D.OverlapArea(new Vector2(transform.position.x - .3f, transform.position.y - 1.55f), new Vector2(transform.position.x + .3f, transform.position.y - 1.55f)) != null && jumpOrInteract != 0 && previousFrameJumpInteractInput == 0) {
            // The ground check is a 0.6-wide, zero-height area 1.55 units below the pivot. The
            // previous-frame test limits jumps to the frame on which a press begins.
            body.AddForce(new Vector2(0f, jumpForce), ForceMode2D.Impulse);
        }
        else if(jumpOrInteract != 0 && onLadder)
        {
            // There is no press-start test here, so an impulse is added on every frame the input
            // is held on a ladder.
            body.AddForce(new Vector2(0f, jumpForce), ForceMode2D.Impulse);
        }

        previousFrameJumpInteractInput = jumpOrInteract;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only the Protag-tagged instance reacts, and touching the Antag ends the game as an
        // antagonist win.
        if(gameObject.tag == "Protag" && collision.gameObject.tag == "Antag")
        {
            uIMan.AntagWin();
        }
    }
}
