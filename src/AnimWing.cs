/*
 * Receives animation callbacks for a vehicle's moving parts. SetWings switches a parent Aircraft
 * on or off, and resetkanat switches flight on any parent HeliCar or Heli. The audio methods play
 * every clip whose name matches through AssetManager. When useless is set, SetWings and the audio
 * methods return at once.
 */
using UnityEngine;

public class AnimWing : MonoBehaviour {

	[System.Serializable]
	public struct clip{
		
		public string name;
		public AudioClip c;
	}


	public bool useless = false;
	public Transform trans;

	public clip[] clips;

	Animation anim;
	
	[System.Reflection.Obfuscation(Exclude = true)]
	public void SetWings(int val){
		if (useless)
			return;
		// Aircraft wins: a parent FlylayControl is only enabled or disabled when no Aircraft is
		// found.
		Aircraft air = transform.GetComponentInParent<Aircraft> ();
		if (air) {
			if (val == 1) {
				transform.GetComponentInParent<Aircraft> ().EnableAircraft ();
			} else {
				transform.GetComponentInParent<Aircraft> ().DisableAirCraft();
			}
		} else {
			FlylayControl flay = transform.GetComponentInParent<FlylayControl>();
			if(flay){
				flay.enabled = val == 1;
			}
		}
	}
	public void Start(){
		anim = GetComponent<Animation> ();
	}
	bool resetrotation;
	Vector3 tmp;
	[System.Reflection.Obfuscation(Exclude = true)]
	public void resetkanat(int val){
		Debug.Log ("reset " + val);

		// Any value other than 1 counts as landing.
		if (val == 1) {
			if(GetComponentInParent<HeliCar>()){
				GetComponentInParent<HeliCar>().SetFly (true);
			}
			if (GetComponentInParent<Heli> ()) {
				GetComponentInParent<Heli> ().SetFly (true);
			}
		} else {
			if(GetComponentInParent<HeliCar>()){
				GetComponentInParent<HeliCar>().SetFly (false);
			}
			if (GetComponentInParent<Heli> ()) {
				GetComponentInParent<Heli> ().SetFly (false);
			}

			resetrotation = transform;
			time = 1;
		}
	}
	public void PlayAudio(string audio){
		if (useless)
			return;
		foreach (clip c in clips) {
			// The loop does not stop at the first match, so duplicate names play more than once.
			if(c.name == audio){
				AssetManager.PlayClip(c.c , transform.position,1);
			}
		}
	}
	public void PlayForward(string audio){
		if (useless)
			return;
		// Direction comes from the speed of the default clip's state. A speed of exactly zero
		// keeps both PlayForward and PlayBackward silent.
		if (anim [anim.clip.name].speed > 0) {
			foreach (clip c in clips) {
				if(c.name == audio){
					AssetManager.PlayClip(c.c , transform.position,1);
				}
			}			
		}
	}
	public void PlayBackward(string audio){
		if (useless)
			return;
		if (anim [anim.clip.name].speed < 0) {
			foreach (clip c in clips) {
				if(c.name == audio){
					AssetManager.PlayClip(c.c , transform.position,-1);
				}
			}			
		}
	}
	float time = 1;
}
