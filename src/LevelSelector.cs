/*
 * Loads a level chosen from a menu. LoadLevel stores the number in GameManager.level and loads the
 * scene lvlindex build slots after the current one, so the level number does not pick the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelSelector : MonoBehaviour 
{
	public static string lvltag = string.Empty;
	public static int lvlindex = 1;
	[Range(1, 50)]
	public int levelcount;
	public string text = string.Empty;
	void Start()
	{
		// Inside a ScrollRect, the list starts at normalized position (1, 1), the top-right.
		if(transform.parent.GetComponent<ScrollRect>())
			transform.parent.GetComponent<ScrollRect>().normalizedPosition = Vector3.one;
	}
	
	public void LoadLevel(int level)
	{
		GameManager.level = level;
		Debug.Log ("Loading level " + level);
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex + lvlindex);

	}
}
