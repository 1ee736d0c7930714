/*
 * Runs a taxi loop of alternating pickup and drop-off waypoints, placed at random among taxiposes'
 * children. The waypoint's TaxiTaskHelper calls SetWaypoint, which moves the waypoint and flips
 * inside. When inside is true, the pickup time is recorded and the character hidden. Otherwise the
 * trip is scored, paid and shown, and a new character spawns. An arrow above the player points at
 * the current waypoint.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaxiTask : MonoBehaviour {

    public Transform taxiposes;
    public Transform waypoint;
    public GameObject[] characters;

    public Transform arrow;

    public TaxiUI ui;

    Vector3[] poses;

    public bool inside = false;
    public GameObject adam;
    Vector3 arrowoffset = new Vector3(0 ,4, 0);
    float currtime = -1;
    Transform player;
    float wtime = 0, gtime = 0;

    public bool debug= false;
	// Use this for initialization
	void Start () {
        poses = new Vector3[taxiposes.childCount];
        for (int i = 0; i < taxiposes.childCount; ++i)
        {
            poses[i] = taxiposes.GetChild(i).position;
        }
        SetWaypoint();
        player = GameManager.GetPlayer().transform;
        waypoint.GetComponentInChildren<TaxiTaskHelper>().task = this;
	}

    Vector3 lpos = Vector3.zero;
    /// <summary>
    /// It returns only once it draws a point at least 10 units from the last one, so the poses must
    /// include such a point; the pick is kept in lpos.
    /// </summary>
    Vector3 GetRandomPos()
    {
        while (true)
        {
            var p = poses[Random.Range(0, poses.Length)];
            if (Vector3.Distance(p, lpos) < 10)
                continue;
            lpos = p;
            return p;
        }
    }
    public void SetWaypoint()
    {
        GetRandomPos();
        if (!debug)
            waypoint.position = lpos;

        // The first call only starts the clock.
        if (currtime != -1)
        {
            if (!inside)
            {
                gtime = Time.time - currtime;
                GameManager.instance.pause(null);
                ui.stex.text = totime(wtime);
                ui.etex.text = totime(gtime);
                // Pay is (1000 - total seconds) * 0.1, truncated: 30 s of waiting plus 70 s of
                // driving gives 90.
                int m = (int)((500 - (wtime + gtime) + 500) * 0.1f);
                ui.money.text = m.ToString();
                Money.AddMoney(m);
                NavigationManager.SetActive("taxicomplete", true);
                AssetManager.playSound("complete", Vector3.zero, true);
                adcontrol.showlevelad();
            }
            else
            {
                wtime = Time.time - currtime;
            }
        }
        currtime = Time.time;
        // debug holds the waypoint in place for one call only.
        debug = false;
        if (!inside)
        {
            if (adam)
                Destroy(adam);
            adam = GameObject.Instantiate(characters[Random.Range(0, characters.Length)]);
            adam.transform.parent = waypoint;
            adam.transform.localPosition = Vector3.zero;
        }
        else
            adam.SetActive(false);
        inside = !inside;
    }

    public static string totime(float i)
    {
        // 125.7 seconds becomes "02:05".
        string s = ((int)i / 60).ToString("00");
        return s + ":" + ((int)i % 60).ToString("00");
    }

	// Update is called once per frame
	void Update () {
        arrow.position = player.position + arrowoffset;
        arrow.LookAt(lpos);
	}
}
