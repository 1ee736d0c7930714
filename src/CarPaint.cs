/*
 * Paints a vehicle's body material and spreads the color through its hierarchy. The topmost
 * CarPaint becomes the main paint: it registers the carcolor and carcolor2 GUI commands, saves the
 * chosen colors in GameData and forwards them to every child CarPaint. Each instance picks one
 * material from its MeshRenderer.
 */
using UnityEngine;

public class CarPaint : MonoBehaviour {

	private Material mat;
	private bool initalized = false;
	private bool mainpaint = false;
	public bool ikirenk = false;
	int color2;
	public bool changereflection = true;
	void OnEnable(){

	}
	void Start () {
		// SetColor calls Start itself when a color arrives early, so this flag stops the material
		// lookup from running twice.
		if (initalized)
			return;
		CarPaint cparent;
		if (transform.parent != null) {
			 cparent = transform.parent.GetComponentInParent<CarPaint>();
		} else {
			cparent = GetComponentInChildren<CarPaint>();
		}

		// With no ancestor CarPaint, or when the only one found is this component, this instance
		// becomes the main paint.
		if (cparent == null || cparent == this) {
			Debug.Log(GetComponentInParent<CarPaint>().name);
			mainpaint = true;
			GameGUI.RegisterP("carcolor" , SetColor);
			GameGUI.RegisterP("carcolor2" , SetColor2);
		}

		if (GetComponent<MeshRenderer> ()) {
			mat = GetComponent<MeshRenderer> ().materials [0];	
			if (GetComponent<MeshRenderer> ().materials.Length > 1) {

			bool hit = false;
				foreach(Material m in GetComponent<MeshRenderer> ().materials){
					if(m.name.ToLower().Contains("body")){
							mat = m;
						hit =true;
					}
				}
				// Both searches keep the last matching material, and paint is tried only when no
				// name contains body; with neither, the first material stays.
				if(!hit)
				foreach(Material m in GetComponent<MeshRenderer> ().materials){
					if(m.name.ToLower().Contains("paint")){
						mat = m;
					}
				}
		

			}	
		}
	
		initalized = true;
	}
		
		public void SetColor(params object[] parameters)
	{
		if (parameters.Length == 0)
			return;
		Color a = (Color)parameters[0];
		
		if (!initalized)
			Start ();
		
		if (mat) {
			mat.color = a;
			if(changereflection)
				mat.SetColor ("_ReflectColor",new Color(a.r - 0.2f,a.g - 0.2f,a.b- 0.2f));	
		}
		if (mainpaint) {
				GameData.AddCarSpec("Color",a);
			foreach(CarPaint p in GetComponentsInChildren<CarPaint>()){
				// Children are not main paints, so they recolor themselves without forwarding any
				// further.
				if(p != this)
					p.SetColor(a);
			}	
		} 	
	}
	public void SetColor2(params object[] parameters)
	{
		if (parameters.Length == 0)
			return;
		Color a = (Color)parameters[0];
		
		if (!initalized)
			Start ();
		
		if (mat) {
			if(ikirenk){
			mat.SetColor("_Color2",a);
			
			}
			
				
		}
	
		if (mainpaint) {
			GameData.AddCarSpec("Color2",a);
			foreach(CarPaint p in GetComponentsInChildren<CarPaint>()){
				// Only children with ikirenk set receive the second color.
				if(p != this && p.ikirenk)
					p.SetColor2(a);
			}	
			
			
		}
		
	}

}
