using UnityEngine;

/// <summary>
/// Holds the level being played and the player, and pauses the game.
/// </summary>
public class GameManager : MonoBehaviour {
    public static int level = -1;
    public static GameManager instance;
    public GameObject player;

    void Awake() {
        instance = this;
        // A newly loaded scene starts unpaused.
        Time.timeScale = 1;
        AudioListener.pause = false;
        GameGUI.RegisterP("pause", pause);
    }

    public static GameObject GetPlayer() {
        return instance.player;
    }

    /// <summary>
    /// Makes another object the player; destroyold also removes the old player.
    /// </summary>
    public static void SetPlayer(GameObject player, bool destroyold) {
        if (destroyold && instance.player) {
            Destroy(instance.player);
        }
        instance.player = player;
    }

    /// <summary>
    /// Stops game time and listener audio, or restarts them when already stopped.
    /// </summary>
    public void pause(object[] o) {
        bool paused = Time.timeScale != 0;
        Time.timeScale = paused ? 0 : 1;
        AudioListener.pause = paused;
    }
}
