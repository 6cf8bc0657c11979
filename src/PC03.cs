/*
 * Drives the player tank each frame while the game is running: animation, turret aim, automatic
 * firing, and the shield and magnet visuals. In any other state it pauses its audio. Firing runs
 * as two coroutines, a bullet burst and a guided volley. Each is gated by a flag that is cleared
 * when it starts and set when it ends, so only one of each runs at a time. Skill spawns an effect
 * and, through timed Invokes, briefly sets NPCManager.destroyNPCBullet. PutBomb drops a ring of
 * pooled objects. Every spawn goes through ObjectBuffer, whose Awake must already have run.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Player tank. Only in the run state it animates, aims the turret, fires, and toggles the shield
/// and magnet visuals.
/// </summary>
public class PC03 : MonoBehaviour
{
	public MovementMotor movement;
	public Transform weapons;
	public AudioClip bulletClip;
	private Transform _thisTransform;
	public MaterialFlash _flash;
	public Animation anima;
	private bool fly,startShoot = true;
	public MuzzleFlashAnimate[] muzzle;
	public Transform[] bulletPos;
	public Transform[] guidePos;
	private bool shootGuide;
	public GameObject shield;
	public Animation magnetAnima;
	public MeshRenderer[] magnetRender;
	// Use this for initialization
	void Start ()
	{
		
		_thisTransform = transform;
		_flash = _thisTransform.GetComponent<MaterialFlash>();
		// Layers are numbered so shoot (3) sits above fly (2) and walk (1). Start then calls
		// Update once so the state applies before the first frame.
		anima["walk"].layer = 1;
		anima["fly"].layer = 2;
		anima["shoot"].layer = 3;
		anima["shoot"].weight = 1;
		anima["shoot"].blendMode = AnimationBlendMode.Blend;
		Update();
	}
	void OnEnable()
	{
		// Re-enabling rearms both firing latches, since a coroutine stopped by disabling never
		// sets them back.
		startShoot = true;
		shootGuide = true;
	}
	void Update()
	{
		if(UIManager.gameState == UIManager.GameState.run)
		{
			PlayAnima();
			AutoOrientation();
			Shoot();
			Shield();
			GoldAdsorb();
		}
		else
		{
			if (audio.isPlaying) 
			{
				audio.Pause();
			}
			return;
		}
	}
	private void PlayAnima()
	{
		// Up to move speed level 11 the tank walks, with shoot layered additively while walking.
		// Above that level it flies: fly plays forward when movement starts and backward (speed
		// −1) when it stops, and the fly flag tracks which way was last played.
		if(PlayerManager.playerAttribute[PlayerManager.currentTank].moveSpeedLevel <= 11)
		{
			if(movement.facingDirection != Vector3.zero)
			{
				if(!anima.IsPlaying("walk"))
				{
					anima["shoot"].blendMode = AnimationBlendMode.Additive;
					anima.Play("walk");
				}			
			}
			else
			{
				anima["shoot"].blendMode = AnimationBlendMode.Blend;
			}		
		}
		else
		{
			if(movement.facingDirection != Vector3.zero)
			{	
				if(!fly)
				{
					fly = true;
					anima["fly"].speed = 1;
					anima.Play("fly");
				}
			}
			else
			{
				if(fly)
				{
					anima["shoot"].blendMode = AnimationBlendMode.Blend;
					fly = false;
					anima["fly"].speed = -1;
					anima.Play("fly");
				}
			}			
		}
	}
	private void AutoOrientation()
	{
		if(PlayerManager.playerTarget != null)
		{
			
			Quaternion rotateTarget = Quaternion.LookRotation(PlayerManager.playerTarget.position-weapons.position);
			if(UIManager.speedProp > 0)
			{
				// Only yaw follows the target; pitch is held at 270 degrees. While the speed prop
				// lasts, turret speed index 10 replaces the current level's speed.
				weapons.rotation = Quaternion.Slerp(weapons.rotation, Quaternion.Euler(270,rotateTarget.eulerAngles.y,0),
                    Time.deltaTime * PlayerManager.playerAttribute[PlayerManager.currentTank].turretSpeed[10]);	
			}
			else
			{
				weapons.rotation = Quaternion.Slerp(weapons.rotation, Quaternion.Euler(270,rotateTarget.eulerAngles.y,0),
                    Time.deltaTime * PlayerManager.playerAttribute[PlayerManager.currentTank].turretSpeed[PlayerManager.playerAttribute[PlayerManager.currentTank].turretSpeedLevel]);
			}
		}	
	}
	private void Shoot()
	{
		if(PlayerManager.playerTarget == null)
		{
			audio.Stop();
			return;
		}
		// Firing audio loops at half the sound setting and stops once no target remains.
		if (!audio.isPlaying)
		{
			audio.volume = UIManager.SoundVulome*0.5f;
			audio.Play();
		}	
		if(startShoot)
		{
			startShoot = false;
			StartCoroutine(Shoot1());
		}
		if(shootGuide)
		{
			shootGuide = false;
			StartCoroutine(Guide());
		}
	}
	private IEnumerator Shoot1()
	{	
		yield return new WaitForSeconds (0);
		for (int i = 0; i < muzzle.Length; i++) {
			muzzle[i].fireRender.enabled = true;
		}		
		// Fires five volleys 0.2 s apart. Each bulletPos fires three bullets, at its yaw and at
		// ±10 degrees, so two positions give 6 per volley and 30 per burst. A 0.2 s pause follows
		// before the latch reopens.
		for (int i = 0; i < 5; i++) {
			if(!anima.IsPlaying("shoot")&&!fly){		
				anima.Play("shoot");
			}
			for (int j = 0; j < bulletPos.Length; j++) {
				ObjectBuffer.InstantiateObject(1,2,bulletPos[j].position,Quaternion.Euler(0,bulletPos[j].rotation.eulerAngles.y,0));
				ObjectBuffer.InstantiateObject(1,2,bulletPos[j].position,Quaternion.Euler(0,bulletPos[j].rotation.eulerAngles.y-10,0));
				ObjectBuffer.InstantiateObject(1,2,bulletPos[j].position,Quaternion.Euler(0,bulletPos[j].rotation.eulerAngles.y+10,0));
			}
			yield return new WaitForSeconds (0.2f);
		}	
		for (int i = 0; i < muzzle.Length; i++) {
			muzzle[i].fireRender.enabled = false;
		}		
		yield return new WaitForSeconds (0.2f);
		startShoot = true;
	}
	private IEnumerator Guide()
	{	
		yield return new WaitForSeconds (0);
		// Fires one guided shot per guidePos, 0.2 s apart, then waits 0.2 s before rearming.
		for (int i = 0; i < guidePos.Length; i++) {
			ObjectBuffer.InstantiateObject(1,11,guidePos[i].position,Quaternion.Euler(0,guidePos[i].rotation.eulerAngles.y,0));
			yield return new WaitForSeconds (0.2f);
		}	
		yield return new WaitForSeconds (0.2f);
		shootGuide = true;
	}
	public void Skill()
	{
		Vector3 pos = Camera.main.WorldToScreenPoint(_thisTransform.position);
		// If the tank is within 50 pixels of screen centre on both axes, the effect spawns above
		// the tank. Otherwise it spawns above the world point at screen centre, 6 units from the
		// camera.
		if(pos.x > Screen.width/2-50 && pos.x < Screen.width/2+50&&pos.y>Screen.height/2-50&&pos.y<Screen.height/2+50)
		{
			ObjectBuffer.InstantiateObject(1,10,_thisTransform.position+new Vector3(0,5,1),Quaternion.identity);
		}
		else
		{
			Vector3 target = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2,Screen.height/2,6));
			ObjectBuffer.InstantiateObject(1,10,target+new Vector3(0,5,0),Quaternion.identity);
		}
		
		// Sets the flag after 1 s and clears it at 2 s, which gives each NpcApplyDamage one window
		// to apply its 2000-point hit.
		Invoke("DestroySkill",2);
		Invoke("StartSkill",1);
	}
	private void StartSkill()
	{
		NPCManager.destroyNPCBullet = true;
	}
	private void DestroySkill()
	{
		NPCManager.destroyNPCBullet = false;
	}
	public void PutBomb()
	{
		Vector3 transPos = _thisTransform.position ;
		for (int i = 0; i < 6; i++) {
			// Places six objects at radius 1.5 around the tank on the XZ plane; the angle grows by
			// 1.047197551 radians per step.
			Vector3 pos1 = new Vector3(Mathf.Cos(1.047197551f*i)*1.5f ,0,Mathf.Sin(1.047197551f*i)*1.5f);
			ObjectBuffer.InstantiateObject(1,9,pos1+transPos,Quaternion.identity);
		}
	}
	private void Shield()
	{
		if(UIManager.shieldProp > 0 || UIManager.currentLevelInvincible)
		{
			// Toggles only on a change of state, so the shield stays on while either the shield
			// prop or level invincibility holds.
			if(!shield.active) shield.SetActiveRecursively(true);
		}
		else
		{
			if(shield.active) shield.SetActiveRecursively(false);
		}
	}
	private void GoldAdsorb()
	{
		if(UIManager.magnetProp > 0)
		{
			// The first renderer's enabled flag stands for all of them, so idle starts or stops
			// only once per change.
			if(!magnetRender[0].enabled)
			{
				magnetAnima.Play("idle");
				for (int i = 0; i < magnetRender.Length; i++) 
				{
					magnetRender[i].enabled = true;
				}
			}
		}	
		else
		{
			if(magnetRender[0].enabled)
			{
				magnetAnima.Stop("idle");
				for (int i = 0; i < magnetRender.Length; i++) 
				{
					magnetRender[i].enabled = false;
				}				
			}
		}
	}
}
