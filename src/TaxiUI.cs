using UnityEngine;
using UnityEngine.UI;

public class TaxiUI : MonoBehaviour {

    /// <summary>
    /// Filled with the wait time, ride time and reward at each drop.
    /// </summary>
    public Text stex;
    public Text etex;
    public Text money;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
