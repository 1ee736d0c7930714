/*
 * Clicking the object stores its tag and level index in LevelSelector's static fields.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelTag : MonoBehaviour, IPointerClickHandler {

    public string lvltag;
    public int levelindex;

    public void OnPointerClick(PointerEventData eventData)
    {
        LevelSelector.lvltag = lvltag;
        LevelSelector.lvlindex = levelindex;
    }
}
