/*
 * Tracks an enemy's health, flashes its renderers and shows a floating health bar when it is hit,
 * and triggers its death. ApplyDamage drives Flash and ShowBloodBar. Update keeps the bar
 * following the enemy for three seconds after the last hit. It also applies a one-time 2000-point
 * hit while NPCManager.destroyNPCBullet is set.
 */
using UnityEngine;
using System.Collections;

public class NpcApplyDamage : MonoBehaviour
{	
	public Enemy enemy;
	public Renderer[] myRender;
	public Material[] mat;
	[HideInInspector]
	public int maxBlood;
	[HideInInspector]
	public int curBlood;
	public Transform explodeObj;
	private bool isShowBlood,isFlash;
	private int skill;
	public GameObject bloodBarPrefab;
	private Transform _bloodBar;
	private float showBloodTime;
	private Vector3 screenPos;
	private Vector3 Pos;
	public bool boss;
	/// <summary>
	/// A pooled enemy may be disabled mid-flash, which stops the flash coroutine, so the normal
	/// material and the flash latch are restored here.
	/// </summary>
	public void OnEnable() {
		for (int i = 0; i < myRender.Length; i++) {
			myRender[i].material=mat[0];
		}
		isShowBlood = false;
		isFlash = false;
	}
	private void OnDestroy()
	{
		if(_bloodBar) GameObject.Destroy(_bloodBar.gameObject);
	}
	private void OnDisable()
	{
		if(_bloodBar) GameObject.Destroy(_bloodBar.gameObject);
	}
	private void Update()
	{
		if(NPCManager.destroyNPCBullet)
		{
			// skill latches so the 2000 damage lands once for each period the flag stays true; it
			// rearms only after the flag clears.
			if(skill == 0)
			{
				skill = 1;
				ApplyDamage(2000);
			}
		}
		else
		{
			skill = 0;
		}
		if(isShowBlood)
		{
			showBloodTime += Time.deltaTime;
			// Each hit resets showBloodTime, so the bar hides three seconds after the most recent
			// hit.
			if(showBloodTime > 3)
			{
				NGUITools.SetActive(_bloodBar.gameObject, false);
				isShowBlood = false;
			}
			else
			{
				UpdateBloodBar();
			}	
		}	
	}
	/// <summary>
	/// NPC减血处理
	/// </summary>
	public void ApplyDamage( int damage)
	{
		// Hits are ignored once UIManager.gameOver is nonzero.
		if(UIManager.gameOver != 0) return;
		curBlood -= damage;
		Flash();
		ShowBloodBar();
		if(curBlood <=0)
		{
			if(explodeObj)Instantiate(explodeObj, enemy.thisTransform.position,Quaternion.identity);
			if(enemy)enemy.Dead();
		}
	}	
	private void ShowBloodBar()
	{
		// The bar is destroyed on disable, so a reused enemy creates a new one here.
		if (_bloodBar == null) {
			_bloodBar = NGUITools.AddChild(UIManager.SpecialEffect, bloodBarPrefab).transform;	
		}
		NGUITools.SetActive(_bloodBar.gameObject, true);
		isShowBlood = true;
		showBloodTime = 0;		
	}	
	private void UpdateBloodBar()
	{
		if(_bloodBar)
		{
			// Projects the enemy through the main camera into screen space, then back through the
			// UI camera, and lifts the bar 50 local units above it.
			screenPos = UIManager.mainCamera.WorldToScreenPoint(enemy.thisTransform.position);
			Pos = UIManager.UIManagerScript.uiCamera.ScreenToWorldPoint(screenPos);
			_bloodBar.position = new Vector3(Pos.x,Pos.y,1);
			_bloodBar.localPosition += new Vector3(0,50,0);
			if(boss)
			{
				// Width scales with remaining health: 300 of 1200 gives 0.25 × 50 = 12.5. Bosses
				// get a thicker bar.
				_bloodBar.localScale = new Vector3(((float)curBlood/maxBlood)*50,10,1);
			}
			else
			{
				_bloodBar.localScale = new Vector3(((float)curBlood/maxBlood)*50,5,1);
			}
		}
				
	}
	private void Flash()
	{
		// isFlash stops flashes from overlapping. The swap to mat[1] lasts 0.1 seconds before
		// mat[0] returns.
		if(!isFlash)
		{
			isFlash = true;
			StartCoroutine(FlashChange());
		}
	}
	private IEnumerator FlashChange()
	{
		for (int i = 0; i < myRender.Length; i++) {
			myRender[i].material=mat[1];
		}
		yield return new WaitForSeconds(0.1f);
		for (int i = 0; i < myRender.Length; i++) {
			myRender[i].material=mat[0];
		}
		isFlash = false;
	}
}
