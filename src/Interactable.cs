/*
 * Base component for objects that act when Interact is called on them.
 */
using UnityEngine;

public abstract class Interactable : MonoBehaviour {
    public abstract void Interact();
}
