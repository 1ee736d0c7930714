using UnityEngine;

/// <summary>
/// The player's side of interaction: "interact" uses the nearest Interactable within reach, and
/// setlayer moves the player and its children to a named layer.
/// </summary>
public class PlayerInteract : MonoBehaviour {
    public float reach = 5f;

    void Awake() {
        GameGUI.RegisterP("interact", interact);
    }

    void interact(object[] o) {
        Interactable nearest = null;
        float mindist = reach;
        foreach (var i in FindObjectsOfType<Interactable>()) {
            float dist = Vector3.Distance(i.transform.position, transform.position);
            if (dist <= mindist) {
                mindist = dist;
                nearest = i;
            }
        }
        if (nearest)
            nearest.Interact();
    }

    public void setlayer(string layer) {
        int l = LayerMask.NameToLayer(layer);
        foreach (var t in GetComponentsInChildren<Transform>(true)) {
            t.gameObject.layer = l;
        }
    }
}
