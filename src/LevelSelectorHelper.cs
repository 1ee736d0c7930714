/*
 * Enables a level button only when that level is unlocked, and passes clicks to LevelSelector.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelSelectorHelper : MonoBehaviour, IPointerClickHandler{

	public LevelSelector selector;
	public int level = 0;
	bool inter = true;
	public bool standalone = false;
	void Start() 
	{
		if(!standalone){
			// A level counts as unlocked when its PlayerPrefs key lvltag + "lvl" + number holds 1;
			// level 1 is always open.
			inter = PlayerPrefs.GetInt (LevelSelector.lvltag + "lvl" + level, -1) == 1 ;
			inter |= (level == 1);
			gameObject.GetComponent<Button>().interactable = inter;
		}
		
	}

	public void OnPointerClick (PointerEventData eventData)
	{

		// Standalone buttons only record the level number and never load a scene.
		if (standalone) {
			GameManager.level = level;
			return;
		}

		if (inter && selector) {
			selector.LoadLevel(level);
		}
	}
}
