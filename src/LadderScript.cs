/*
 * Marks a Protag- or Antag-tagged object as on a ladder while its collision with this object
 * lasts. This lets Player push it upward while input is held.
 */
using UnityEngine;

public class LadderScript : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Protag" || collision.gameObject.tag == "Antag")
        {
            collision.gameObject.GetComponent<Player>().SetOnLadder(true);
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Protag" || collision.gameObject.tag == "Antag")
        {
            collision.gameObject.GetComponent<Player>().SetOnLadder(false);
        }
    }

}
