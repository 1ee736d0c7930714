using UnityEngine;

public class Hitable : MonoBehaviour {
	public bool Dead = false;
	public float HP = 100;
	
	public virtual void Hit(float val){
		if (Dead)
			return;
			

		HP-=val;
		// Death comes at 0 HP or below. Later hits are ignored.
		if(HP <= 0){
			Dead = true;
			OnDead();
		}

	}

	public virtual void OnDead(){

	}
}
