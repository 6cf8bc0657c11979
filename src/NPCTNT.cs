/*
 * Walks like its NPC base until it is within stopDistance, then lights a fuse: a stop animation
 * and looping sound, then the explode animation after 0.5 s, then the blast 0.5 s later. The blast
 * and Dead both spawn fire and cost the player maxBlood*0.3 if the TNT is within 1 unit, so a TNT
 * killed up close still hurts.
 */
using UnityEngine;

public class NPCTNT : NPC {
	
	public Animation		mAnima;
	
	public GameObject		fire01;
	
	public AudioSource		audioSou;
	public Transform 		tntExplode;
	
	public override void OnEnable(){
		base.OnEnable();
		audioSou.loop = false;
		mAnima.Play("walk");
	}
	
	public override void OnDisable(){
		base.OnDisable();
		audioSou.Pause();
		// A TNT killed or pooled before it goes off keeps no pending warning or explosion.
		CancelInvoke("TNTExplodeWait");
		CancelInvoke("TNTExplode");
	}
	
	public override void DistanceAndPlayer(){
		base.DistanceAndPlayer();
		
		// At or inside stopDistance, where NPCAI stops it.
		if(npcDis <= stopDistance)
		{
			mAnima.Play("stop");
			if(UIManager.SoundVulome > 0.0f){
				audioSou.loop = true;
				audioSou.Play();
			}
			
			Invoke("TNTExplodeWait", 0.5f);
			// Stops further scheduled runs of this check, so the fuse is lit only once.
			CancelInvoke("DistanceAndPlayer");
		}
	}
	
	public override void Update(){
		base.Update();
		// Outside the run state the fuse sound is paused, not stopped.
		if(UIManager.gameState != UIManager.GameState.run)
		{ 
			if(audioSou.isPlaying) audioSou.Pause(); 
			return;  
		}
	}
	
	void TNTExplodeWait(){
		mAnima.Play("explode");
		if(gameObject.active){
			Invoke("TNTExplode", 0.5f);
		}
	}
	
	void TNTExplode(){
		Instantiate(fire01, thisTransform.position, Quaternion.identity);
		
		if(npcDis <= 1){
			// For example, a maxBlood of 100 deals 30.
			PlayerManager.ApplyNPCDamage(damageScript.maxBlood*0.3f);
		}
		Instantiate(tntExplode, thisTransform.position, tntExplode.rotation);
		ObjectBuffer.DestroyBufferObject(gameObject);
		// Both extra buffered effects appear only at High quality.
		if(UIManager.gameQuality == UIManager.GameQuality.High){
			ObjectBuffer.InstantiateObject(4, 0, thisTransform.position, Quaternion.Euler(-90,0,0));
		}
		if(UIManager.gameQuality == UIManager.GameQuality.High){
			ObjectBuffer.InstantiateObject(4, 1, thisTransform.position, Quaternion.identity);
		}
		thisTransform.parent = null;

	}
	
	public override void Dead(){
		base.Dead();
		Instantiate(fire01, thisTransform.position, Quaternion.identity);
		if(npcDis <= 1){
			PlayerManager.ApplyNPCDamage(damageScript.maxBlood*0.3f);
		}
	}
}
