/*
 * Bomb that, on touching an Enemy-tagged collider, returns itself to the pool, deals 400 damage to
 * that enemy and spawns an explosion.
 */
using UnityEngine;

public class PCBomb : MonoBehaviour {
	public Transform thisTransform;
	public GameObject explosion;
	
	// Update is called once per frame
	void Update () {
		thisTransform.Translate( Vector3.forward * 0);
	}
	private void OnTriggerEnter( Collider other )
	{
		if(other.tag == "Enemy")
		{
			ObjectBuffer.DestroyBufferObject(gameObject);
			other.GetComponent<NpcApplyDamage>().ApplyDamage(400);
			Instantiate(explosion,thisTransform.position,Quaternion.identity);
		}
	}
}
