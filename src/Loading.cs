/*
 * Shows a random tip and loads scene 1 in the background, stretching a bar to match the load
 * progress. When loading ends, it destroys itself and the first current menu, then switches the UI
 * to run.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {

	public Transform loadSprite;
	public UILabel tip;
			
	AsyncOperation async = null;         // 当前读取到的信息
	private string[] tipString = {"“赤色风暴”是最强战斗机体。","“困难”模式可以得到更多金币。","每个关卡达成3星后，可以得到更多奖励。","金币不是万能的，没有金币是万万不能的。"};
	
	void Start()
	{
		// Random.Range with ints excludes the upper bound, so this picks one of the tips.
		tip.text = tipString[Random.Range(0,tipString.Length)];
		StartCoroutine(Load ());
	}	
	
	void AnimateFinished()
	{		
	}	
	
	IEnumerator Load ()
	{		
		async = Application.LoadLevelAsync(1);
		
		yield return async;
		
		// Clearing async stops Update from resizing the bar once the load is done.
		async = null;
		NGUITools.Destroy(gameObject);
		// currentMenu must hold at least one entry here.
		NGUITools.Destroy(UIManager.UIManagerScript.currentMenu[0].menu.gameObject);
		UIManager.UIManagerScript.UpdateMenu(UIManager.UIState.run);
	}
	
	void Update()
	{
		if(async != null)
		{
			// Progress runs from 0 to 1, so the bar width grows up to 660; at 0.5 it is 330.
			loadSprite.localScale = new Vector3(660*async.progress,32,1);
		}
	}
}
