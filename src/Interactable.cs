/*
 * Base type the Player stores and calls Interact on when input fires.
 */
using UnityEngine;

public abstract class Interactable : MonoBehaviour
{
    public abstract void Interact();
}
