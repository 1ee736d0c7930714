/*
 * Shows a money amount as "$" plus the number, loading the saved total on Start when preload is
 * set. AddMoney only changes the saved total, not the value on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Money : MonoBehaviour {

    static Money instance;
    public int money = 0;
    Text text;

    public bool preload;

	// Use this for initialization
	void Start () {
        text = GetComponent<Text>();
        if (preload)
        {
            money = PlayerPrefs.GetInt("money", 0);
            RefreshMoney();
        }
        instance = this;
	}

    public void RefreshMoney()
    {
        if(text)
            text.text = "$" + money;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public static void AddMoney(int money)
    {
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money", 0) + money);
        PlayerPrefs.Save();
    }
}
