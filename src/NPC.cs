using UnityEngine;

/// <summary>
/// Pooled enemy: takes its blood from NPCAttribute for its type and the current wave, and measures
/// its distance to the player's tank.
/// </summary>
public class NPC : Enemy {

	public int npcType;
	public float stopDistance;
	public NpcApplyDamage damageScript;
	[HideInInspector]
	public float npcDis;

	public virtual void OnEnable(){
		damageScript.curBlood = damageScript.maxBlood = NPCAttribute.npcID[npcType].NpcBlood[NPCManager.currentWaveNum];
		InvokeRepeating("DistanceAndPlayer", 0, 0.1f);
	}

	public virtual void OnDisable(){
		CancelInvoke("DistanceAndPlayer");
	}

	public virtual void DistanceAndPlayer(){
		npcDis = Vector3.Distance(thisTransform.position, PlayerManager.playerTransform.position);
	}

	public virtual void Update(){
	}

	public override void Dead(){
		ObjectBuffer.DestroyBufferObject(gameObject);
	}
}
