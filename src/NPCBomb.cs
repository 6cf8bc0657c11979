/*
 * Enemy that returns to 40 health on every enable; touching a "PC" collider costs the player 30
 * and kills it.
 */
using UnityEngine;

public class NPCBomb : Enemy {
	
	public NpcApplyDamage damageScript;
	public GameObject explosion;
	
	public void OnEnable(){
		damageScript.curBlood = damageScript.maxBlood = 40;
	}
	
	public override void Dead(){
		// The object is handed back to the buffer before the explosion effect is spawned.
		ObjectBuffer.DestroyBufferObject(gameObject);
		Instantiate(explosion, thisTransform.position, Quaternion.identity);
	}
	
	void OnTriggerEnter(Collider other){
		if(other.tag == "PC"){
			PlayerManager.ApplyNPCDamage(30);
			Dead();
		}
	}
}
