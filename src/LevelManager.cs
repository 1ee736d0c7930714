/*
 * Runs a single level. On Awake it takes the level number from GameManager, unless debug is set,
 * then enables the matching child and collects every non-optional LevelTask under it. Tasks report
 * back through the static TaskFinished and LevelFailed. When the required list empties, the next
 * level is unlocked in PlayerPrefs and a completion panel appears. The done flag makes completion
 * and failure one-shot and freezes the timer display. Next and restart reload the same scene, and
 * GameManager.level decides which child the reloaded scene enables.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {

    public static LevelManager instance;

    public Text Timer;
    public Slider stimer;
    public QuestUI ui;
    public GameObject Complete;
    public GameObject Failed;

    public LQuest[] LevelQuests;

    bool done;

    public bool debug = false;

    [Serializable]
    public struct TQuest
    {
        public string key;
        public string format;
        public int count;
    }

    [Serializable]
    public struct LQuest
    {
        public TQuest[] tasks;
    }

    List<LevelTask> tasks = new List<LevelTask>();

    public int level = 1;

    void Awake()
    {
        // Level 1 is always unlocked, under a key with no tag prefix.
        PlayerPrefs.SetInt("lvl" + 1, 1);
        if (!debug)
            level = GameManager.level;
        // A level of -1 means no level is running, so the manager destroys itself before setting
        // instance.
        if (level == -1)
        {
            Destroy(this.gameObject);
            return;
        }
        Debug.Log("level " + level);
        instance = this;
        // Children map to levels by order: level 1 is child index 0.
        var c = transform.GetChild(level - 1);
        c.gameObject.SetActive(true);
        foreach (var i in c.GetComponentsInChildren<LevelTask>())
        {
            if(!i.optional)
            tasks.Add(i);
        }
        GameGUI.RegisterP("nextlevel", NextLevel);
        GameGUI.RegisterP("restartlevel", Restart);
    }

    // Use this for initialization
    void Start()
    {
        if (ui)
        {
            ui.setitems(LevelQuests[level - 1].tasks);
        }
    }

    public void EnableTimer(float seconds)
    {
        if (Timer)
        {
            Timer.gameObject.SetActive(true);
            // The format rounds to a whole number padded to three digits, so 7.6 shows as "008".
            Timer.text = seconds.ToString("000");
        }
        if (stimer)
        {
            stimer.gameObject.SetActive(true);
            stimer.maxValue = seconds;
        }
    }

    public void SetTimer(float seconds)
    {
        if (done)
            return;
        if (Timer)
        {
            Timer.text = seconds.ToString("000");
        }
        if (stimer)
        {
            stimer.value = seconds;
        }
    }

    void Update()
    {

    }

    public void NextLevel(object[] o)
    {
        LoadNextLevel();
    }

    public void Restart(object[] o)
    {
        RestartLevel();
    }

    public static void LevelFailed()
    {
        if (!instance.done)
        {
            // With no Failed panel assigned, the navigation screen keyed "levelfailed" is shown
            // instead.
            if (instance.Failed)
                instance.Failed.SetActive(true);
            else
                NavigationManager.SetActive("levelfailed", true);
            instance.done = true;
        }
    }

    public static void TaskFinished(LevelTask task)
    {

        if (instance)
        {
            instance.tasks.Remove(task);
            // Completion also needs a non-zero timeScale; a task finishing while paused is removed
            // from the list but does not complete the level.
            if (instance.tasks.Count == 0 && !instance.done && Time.timeScale != 0)
            {
                if (instance.Complete)
                    instance.Complete.SetActive(true);
                else
                    NavigationManager.SetActive("levelcomplete", true);
                instance.done = true;
                // Unlocks the next level under the current tag; tag "A" at level 3 writes "Alvl4"
                // = 1, the key LoadLevelOnDown checks.
                PlayerPrefs.SetInt(LevelSelector.lvltag + "lvl" + (instance.level + 1), 1);
                PlayerPrefs.Save();
            }
        }
    }

    public void LoadNextLevel()
    {
        GameManager.level = level + 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void RestartLevel()
    {
        GameManager.level = level;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    [ContextMenu("Clear Preferences")]
    public void ClearPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
}
