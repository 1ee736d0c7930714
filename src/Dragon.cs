/*
 * Drives a player-controlled creature that moves on the ground or flies, fires skills, reacts to
 * hits and can die into a ragdoll. Awake registers GUI callbacks for Fly, Fire, Glide and one per
 * skill; these flip the shared flying and gliding flags, set animator parameters and reset the
 * lastskill cooldown clock. OnAnimatorMove reads input, smooths the forward axis into smoothv and
 * rotates while gliding. FixedUpdate raycasts down for height, builds a target velocity into rvel
 * and writes it to the Rigidbody every physics step. When a Ragdoll prefab is set, Die swaps the
 * creature for a posed ragdoll and switches the screens.
 */
using UnityEngine;
using System.Collections;

public class Dragon : Hitable
{
	public float speed = 1000;
	private bool flying;
	public GameObject Ragdoll;
	public AudioClip sfx_flap;
	public AudioClip sfxhit;
	public AudioSource wind;
    Vector3 rvel = Vector3.zero;
	public bool UI;
	Animator anim;
	Rigidbody rigid;
	int layermask;
	float height;
	bool gliding;
    Vector3 tmp;
	public bool allmecanim;
	public bool nomecan;
	static int landing = Animator.StringToHash("Ground");
	public AudioSource ambience;

	public AnimationCurve flyup;
	void Awake()
	{
		GameGUI.RegisterP("Fly", Fly);
		GameGUI.RegisterP("Fire", Fire);
        GameGUI.RegisterP("Glide", Glide);

        for (int y = 0; y < skills.Length; y++)
        {
			// The skill is copied into a variable declared inside the loop, so each closure
			// captures its own skill instead of the shared index y.
			Skill s = skills[y];
			
			GameGUI.RegisterP("Skill_"+s.name, delegate(object[] o)
			{
				// A skill runs only once s.time seconds have passed since lastskill. For example,
				// with s.time 1.5 and lastskill at 10.0, calls are ignored until Time.time reaches
				// 11.5.
				if(Time.time-lastskill<s.time)return;
            	anim.SetTrigger("Attack");
            	anim.SetInteger("Skill",s.Attack);
				// Clearing gethit here lets a Hit during the delay cancel the delayed spawn in
				// delayedcopy.
				gethit=false;
            	lastskill = Time.time;
				if(s.delay!=0)
				{
					StartCoroutine(delayedcopy(s));
				}else
				{
					GameObject g=Instantiate(s.obj);
					g.transform.parent=s.pos;
					g.transform.localPosition = Vector3.zero;
                    g.transform.localRotation = Quaternion.identity;
                    g.transform.localScale = Vector3.one;
				}
			});
		}
		
	}
	/// <summary>
	/// Waits s.delay seconds, then spawns only if no Hit set gethit in the meantime. Rigid skills
	/// are detached from the anchor and given the creature's velocity, so they keep its momentum.
	/// </summary>
	public IEnumerator delayedcopy(Skill s)
	{

		yield return new WaitForSeconds(s.delay);
		if(!gethit)
		{

		GameObject g=Instantiate(s.obj);
		g.transform.parent = s.pos;
        g.transform.localPosition = Vector3.zero;
        g.transform.localRotation = Quaternion.identity;
        g.transform.localScale = Vector3.one;
		if(s.rigid)
		{
			g.transform.parent = null;
			g.GetComponentInChildren<Rigidbody>().velocity = rigid.velocity;
		}
		}
	}
	void Start()
	{

		anim=GetComponent<Animator> ();
		rigid=GetComponent<Rigidbody> ();
		// The mask covers every layer except this object's own, so the ground raycast in
		// FixedUpdate skips the creature's own colliders.
		layermask =~ (1 << this.gameObject.layer);
		StartCoroutine(CheckEnemies());
		
		Physics.IgnoreLayerCollision (this.gameObject.layer,10);
		// Puts the centre of mass at the child named by root, so physics rotates the body around
		// that bone.
		rigid.centerOfMass = transform.Find (root).localPosition;
	}

	void OnEnable()
	{
	}

    public override void Hit(float val)
    {
		base.Hit(val);
        anim.SetTrigger("Hit");
		playclip(sfxhit,transform.position,Random.Range(0.8f,1.1f));
		// Also cancels any delayed skill spawn that is still waiting.
		gethit=true;
    }
	public override void OnDead()
    {
		base.OnDead();
		Die();
    }
	IEnumerator CheckEnemies()
	{

		
		yield return new WaitForSeconds(2);
	}
public void Fire(object[] b)
{
	anim.SetTrigger("Fire");
}
public void Fly(object[] b)
	{
		
		// On the ground the toggle always works, but while flying it works only below height 200.
		// Higher up, with UI set, the flying controls are shown again after 0.3 seconds.
		if((flying && height<200)|| !flying)
		{


			flying=!flying;

			anim.SetBool ("Flying",flying);

			if(flying)
				{
				 // Taking off restarts the cooldown, so skills must wait their full time after
				 // liftoff.
				 lastskill = Time.time;
				 }
            


		}else
		{
			if(UI)
			StartCoroutine(disablelater());
            
		}
		
	}
	public void Glide(object[] p)
	{
		gliding=!gliding;
		anim.SetBool ("Gliding",gliding);
		Debug.Log("glide");
		lastskill = Time.time;

	}

void Update () {


        tmp = transform.eulerAngles;

        // Eases pitch and roll back toward level each frame and leaves yaw alone. At 60 fps each
        // frame removes about 3% of the remaining tilt.
        tmp.z = Mathf.LerpAngle(tmp.z, 0, Time.deltaTime*2);
        tmp.x = Mathf.LerpAngle(tmp.x, 0, Time.deltaTime*2);

        transform.eulerAngles = tmp;
        if(CrossInput.GetButtonDown("Turn"))
        {
			anim.SetTrigger("Turn");
        }
		if(transform.position.y<WaterLevel.Level && !died)
			Die();
		if(ambience)	
		ambience.volume = ((200-height)/200f);
    }
    IEnumerator disablelater()
    {
    yield return new WaitForSeconds(0.3f);
    	
    NavigationManager.Get("Grounded").gameObject.SetActive(false);
		NavigationManager.Get("Flying").gameObject.SetActive(true);

        Debug.Log("opps2");
    }
    RaycastHit hit;
private bool isturning;
private bool gethit;

public void FixedUpdate()
{
// Casts down from one unit above the pivot for up to 400 units. A water hit (layer 4) or no hit
// both count as 400.
if( Physics.Raycast(transform.position+Vector3.up,-Vector3.up,out hit,400,layermask))
	{
if(hit.transform.gameObject.layer==4)//flattern the water to avoid some problems
	height = 400;
else
	height =hit.distance;
	print ("hitt");
	
    }else
{
		height=400;
}
	

	anim.SetFloat("height",height);
	
		if(wind)
			wind.volume = Mathf.Clamp01( rigid.velocity.magnitude/100f );

        float horizontal = CrossInput.horizontal;
        float vertical = CrossInput.vertical;
		if(flying)
		{
			if(gliding)
			{
				rvel = Vector3.Lerp(rvel,transform.forward*speed,Time.deltaTime*3);
				
			}else
			{
				float flyingVal = 0;
	            if (CrossInput.GetButton("FlyUp"))
	                flyingVal = 2.0f * flyup.Evaluate(Time.time);
	            else if (CrossInput.GetButton("FlyDown"))
	                flyingVal = -2.0f;
				
				// The target is root motion plus forward input times half the speed. The vertical
				// part gets flyingVal*5, so FlyDown adds -10.
				Vector3 newVel = anim.velocity + (transform.forward*vertical)*speed*0.5f;
	            newVel.y += flyingVal * 5;
				
				// Horizontal speed blends in slowly, but y is assigned directly, so climbs and
				// dives respond at once.
				rvel = Vector3.Lerp(rvel,newVel,Time.deltaTime/2f);
				rvel.y = newVel.y;


			}
			rigid.angularVelocity = anim.angularVelocity +  transform.up *                       horizontal*50* Time.deltaTime;
		}else
		{
			
			Vector3 newVel;
			
			if(nomecan) 
			{	if(isMoving)
				newVel = transform.forward*smoothv*15;
				else
				newVel = Vector3.zero;
			}
			else
				newVel = anim.velocity ;
				
				// When the target is not rising, each step takes one unit off the last vertical
				// speed, which acts as gravity.
				if(newVel.y<0.05f)
				{
				newVel.y = rigid.velocity.y-1;
				}
				rvel = newVel;
			rigid.angularVelocity = anim.angularVelocity +  transform.up* horizontal*2;
		}

		// Overwritten every physics step, so forces from outside do not last beyond one step.
		rigid.velocity = rvel;
		
}
	private bool isMoving;

	void OnAnimatorMove()
	{
        // we implement this function to override the default root motion.
        // this allows us to modify the positional speed before it's applied.
        if(Time.deltaTime==0)return;
	 	float vertical = CrossInput.vertical;
		float horizontal = CrossInput.horizontal;
		curranimhash =anim.GetCurrentAnimatorStateInfo (0).tagHash;
		
		
		// smoothv is shared with FixedUpdate ground movement and with the ramming check in
		// OnCollisionEnter.
		smoothv = Mathf.Lerp(smoothv,vertical,Time.deltaTime*2);
		if(flying)
		{
			if(gliding)
			{
				anim.SetFloat("dir",-smoothv);
				
				// Roll applies only when not pushing forward, while pitch always follows the
				// vertical input.
				if(vertical<=0)
				transform.Rotate(Vector3.forward,-horizontal*60*Time.deltaTime,Space.Self);
				transform.Rotate(Vector3.right,vertical*95*Time.deltaTime,Space.Self);
			}else
			{
				
				anim.SetFloat("Speed", smoothv);
			}
		}else
		{
			
			isMoving = vertical !=0;

			if(nomecan)isMoving = Mathf.Abs(smoothv)>0.2f;
			anim.SetBool("isMoving",isMoving);
			anim.SetFloat("Speed", smoothv);
		}
		
	}

	 private void fly()
     {
        flying = true;
        anim.SetBool("Flying", flying);
        // With allmecanim, takeoff adds an upward impulse of 20.
        if (allmecanim) {
            rigid.AddForce(Vector3.up * 20, ForceMode.Impulse); 
        }
		if(UI)
		{
			NavigationManager.Get("Grounded").gameObject.SetActive(false);
			NavigationManager.Get("Flying").gameObject.SetActive(true);

		}

    }
	 private void flap()
     {
		playclip(sfx_flap,transform.position,Random.Range(0.95f,1.05f));

    }

    void OnCollisionEnter(Collision col)
    {

	// While gliding, a contact whose first collider is named head kills the creature, but only
	// when a ragdoll exists.
	if(Ragdoll && flying && gliding && col.contacts[0].thisCollider.name=="head" && !died)
		Die();
	// Ramming breaks a Destroyable only when the smoothed forward input is above 0.5.
	if(col.gameObject.GetComponentInParent<Destroyable>() && smoothv>0.5f)
	col.gameObject.GetComponentInParent<Destroyable>().Destroyit();
	
	
    }
bool died;
public void Die()
{
	// Without a Ragdoll prefab, Die does nothing and died stays false. Otherwise the ragdoll gets
	// the current velocity and pose, the creature is destroyed, and the game-over screens and
	// player reference move to the ragdoll.
	if(Ragdoll){
	died = true;
	GameObject rag = Instantiate (Ragdoll);
	rag.GetComponentInChildren<Rigidbody> ().velocity = rigid.velocity;
	CopyTransformsRecurse(transform,rag.transform);
	Destroy(gameObject);
	NavigationManager.Get("ingame").gameObject.SetActive(false);
	NavigationManager.Get("gameover").gameObject.SetActive(true);
	NavigationManager.Get("GameOver").gameObject.SetActive(true);
	NavigationManager.Get("Game").gameObject.SetActive(false);
	GameManager.SetPlayer(rag,false);

	}
}
/// <summary>
/// Walks the destination hierarchy and matches each child by name among the source's direct
/// children. Children with no match keep the prefab pose.
/// </summary>
public void CopyTransformsRecurse(Transform src, Transform dst)
{
    dst.position = src.position;
    dst.rotation = src.rotation;
    dst.localScale = src.localScale;

    foreach (Transform child in dst)
    {
        // Match the transform with the same name
        var curSrc = src.Find(child.name);
        if (curSrc != null)
            CopyTransformsRecurse(curSrc, child);
    }
}
	[System.Serializable]
	public struct Skill{
	public string name;
    public int Attack;
    public float delay;
    public float time;
    public GameObject obj;
    public Transform pos;
	public bool rigid;
	
	}



	public Skill[] skills;
    public delegate System.Collections.IEnumerator enumator();
    float smoothv=0;
    private int curranimhash;
    float dy=0,lastskill=-1;
	public string root= "Hips";

	/// <summary>
	/// Plays the clip on a temporary object that is destroyed after length/pitch seconds, so a
	/// 2-second clip at pitch 0.8 lives 2.5 seconds. A null clip does nothing.
	/// </summary>
	public void playclip(AudioClip c,Vector3 pos,float pitch=1)
	{
		if(c){

			GameObject a = new GameObject("One Shoot");
		AudioSource s = a.AddComponent<AudioSource>();
		
		s.clip = c;
		s.pitch = pitch;
		s.minDistance = 100;
	a.transform.position = pos;
		s.Play();
		

		
		Destroy(a,c.length / pitch);
		}
		
		
	}
	
}
