/*
 * Purchase screen driven by button names. The three Buy buttons start an MMSDK payment with this
 * object passed along, and Buy04 opens the gift bag. Return plays the tweens, and AnimateFinished
 * then restores the saved UI state and destroys the screen.
 */
using UnityEngine;

public class Pay : IgnoreTimeScale {
	
    public UITweener[] tweenTrans;
	
	private bool isClickButton = false;					//是否处于点击状态	
	private string buttonName;			//按钮名称
	
	void Start ()
	{
	
	}
	
	void PlayAnimate()
	{
		isClickButton = true;
		
		for(int i = 0;i < tweenTrans.Length;i++)
		{
			tweenTrans[i].Toggle();
		}
	}
	
	void AnimateFinished()
	{
		
		switch(buttonName)
		{			
		case "Return":
			UIManager.UIManagerScript.UpdateMenu(UIManager.uiState);
			NGUITools.Destroy(gameObject);
			break;		

		default:
			// Any name other than Return ends here, and the gift bag opens only while payOne[0] is
			// zero.
			if(UIManager.payOne[0] == 0)
				UIManager.UIManagerScript.ShowGiftBag();			
			break;
		}
		
		buttonName = string.Empty;
		isClickButton = false;
	}
	
	void ButtonMessage(GameObject obj)
	{
		// Ignores clicks while the Return tweens play; AnimateFinished clears the flag.
		if(isClickButton)
		{
			return;
		}
		
		buttonName = obj.name;
		
		switch(obj.name)
		{
		case "Return":
			PlayAnimate();			
			break;		
			
		case "Buy01":
			MMSDK.Buy(MMSDK.PayPoint.Pay60,gameObject);
			break;
		case "Buy02":
			MMSDK.Buy(MMSDK.PayPoint.Pay300,gameObject);
			break;		
		case "Buy03":
			MMSDK.Buy(MMSDK.PayPoint.Pay600,gameObject);
			break;
		
		case "Buy04":	
			UIManager.UIManagerScript.ShowGiftBag();		
			break;
		}
	}
}
