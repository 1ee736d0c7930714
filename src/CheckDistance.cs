/*
 * Once a second, activates the first child when the player is closer than mindistance and
 * deactivates it otherwise.
 */
using UnityEngine;
using System.Collections;

public class CheckDistance : MonoBehaviour {
    public int mindistance = 150;
    void Start() {
        StartCoroutine(check());
    }

    IEnumerator check() {
        yield return new WaitForSeconds(1);
        float distance = Vector3.Distance(GameManager.GetPlayer().transform.position, transform.position);
        if (distance < mindistance) {
            transform.GetChild(0).gameObject.SetActive(true);
        }
        else {
            transform.GetChild(0).gameObject.SetActive(false);
        }
        StartCoroutine(check());
    }
}
