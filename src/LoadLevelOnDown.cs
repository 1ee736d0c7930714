/*
 * A clickable button that loads a scene by build index, optionally locked until its game level is
 * unlocked in PlayerPrefs. On click it works out the target index, passes the game level to
 * GameManager and runs the load in a coroutine on the root object. A loading flag lets only the
 * first click start a load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LoadLevelOnDown : MonoBehaviour , IPointerClickHandler{
    public bool nextlevel = false;
    public int level;
    bool shouldload = false;
    bool loading = false;
    public bool levelbutton = false;
    public bool additive = false;
    public float delay = 0;

    public int gamelevel= -1;

    public bool disablegamelvel = false;

    public Image[] images;
    bool inter = true;
    void Start()
    {
        if (disablegamelvel)
        {
            inter = PlayerPrefs.GetInt( LevelSelector.lvltag + "lvl" + gamelevel, -1) == 1;
            // Level 1 is always playable; locked buttons are dimmed by multiplying their image
            // colors by gray, and they ignore clicks.
            inter |= gamelevel == 1;
            if (!inter)
            {
                foreach (var i in images)
                {
                    i.color *= Color.gray;
                }
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!inter)
            return;
        Debug.Log("loading");
        if (!loading)
        {
            // The adjustments apply in turn: level 2 on the fourth sibling (index 3) with additive
            // set in scene 1 gives 2 + 3 = 5, then 1 + 5 = 6.
            if(nextlevel)
                level = SceneManager.GetActiveScene().buildIndex + 1;
            if (levelbutton)
                level = level + transform.GetSiblingIndex();
            if (additive)
                level = SceneManager.GetActiveScene().buildIndex + level;
            GameManager.level = gamelevel;
            transform.root.GetComponent<MonoBehaviour>().StartCoroutine(loadlevel());
            loading = true;
        }
    }

    IEnumerator loadlevel()
    {
        yield return new WaitForEndOfFrame();
        if (delay != 0)
        {
            NavigationManager.SetActive("Loading", true);
            yield return new WaitForSeconds(delay);
        }
        GameGUI.values.Clear();
        // 999 reloads the current scene.
        SceneManager.LoadScene(level == 999 ? SceneManager.GetActiveScene().buildIndex : level);
    }
}
