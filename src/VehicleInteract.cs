/*
 * Interacting sends the player object a setlayer message with "incar".
 */
using UnityEngine;

public class VehicleInteract : Interactable {
    public Transform lhandle;
    public Transform rhandle;
    public override void Interact() {
        GameManager.GetPlayer().SendMessage("setlayer", "incar");
    }
    void Start() {

    }

    void Update() {

    }
}
