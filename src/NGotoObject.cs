/*
 * Switches navigation screens on click. With both fields empty it goes back to the current
 * screen's previous one; otherwise it shows the screen keyed by togo and fades the one picked by
 * todisable.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class NGotoObject : MonoBehaviour, IPointerClickHandler
{

    public string todisable;
    public string togo;

    public void OnPointerClick(PointerEventData eventData)
    {
        AssetManager.playSound("Click");
        NavigationObject to, from;
        if (todisable == string.Empty && togo == string.Empty)
        {
            from = NavigationManager.current;
            to = NavigationManager.current ? NavigationManager.current.previous : null;

            // Going back links the old previous screen to the current one, so a later back press
            // returns forward again.
            if (NavigationManager.current && NavigationManager.current.previous)
            {
                NavigationManager.current.previous.previous = NavigationManager.current;
                NavigationManager.current = NavigationManager.current.previous;
                
            }
        }
        else
        {
            to = NavigationManager.Get(togo);
            if (todisable == string.Empty)
            {
                from = GetComponent<NavigationObject>();
            }
            else if (todisable == "current")
            {
                from = NavigationManager.current;
            }
            else
            {
                from = NavigationManager.Get(todisable);
            }
        }
        if (to)
        {
            to.gameObject.SetActive(true);
            to.Animate();
        }
        // current is set even when no target was found, leaving it null.
        NavigationManager.current = to;
        if (from)
        {
            from.Fade();
        }

        if (to)
        {
            // Records where the user came from, so a back press on the new screen returns to from.
            to.previous = from;
        }
        if (to)
        {
            StarterCam.SetCam(to.key);
        }

    }
}
