/*
 * Revive prompt that pauses the game by setting timeScale to 0 and flashes its sprite on real
 * time. Continue requests a paid resurrection through MMSDK. Return restores time and shows the
 * fail screen.
 */
using UnityEngine;

/// <summary>
/// 复活界面。
/// </summary>
public class Resurrection : IgnoreTimeScale {

	public UISprite ResurrectionSprite;
	
	private float addTime = 0;		//计时器
	private bool changeAdd = false;
	private string buttonName = string.Empty;
	
	void Start () 
	{
		UIManager.uiState = UIManager.UIState.Resurrection;
		Time.timeScale = 0;
	} 
	
	void Update()
	{	
		AddSpriteFlash();
	}
	
	/// <summary>
	/// 加血框闪烁
	/// </summary>
	void AddSpriteFlash()
	{
		// Real-time delta is needed because timeScale is 0, so scaled time would not advance.
		addTime += UpdateRealTimeDelta();
			
		// Flips every 0.3 s of real time, swapping between the two sprite frames about three times
		// a second.
		if(addTime > 0.3f)
		{
			addTime = 0;	
			changeAdd = !changeAdd;
		}
		
		if (changeAdd)
		{
			ResurrectionSprite.ChangeSprite("Resurrection01");
		}
		else 
		{
			ResurrectionSprite.ChangeSprite("Resurrection02");
		}
		
	}
	
	
	/// <summary>
	/// 更新UI状态
	/// </summary>
	void BuyChange()
	{
		// Restores the run states together with timeScale 1; leaving timeScale at 0 would keep the
		// game frozen after revival.
		UIManager.shieldProp = 1;
		PlayerManager.playerState = PlayerManager.PlayerState.Resurrection;
		UIManager.gameState = UIManager.GameState.run;
		UIManager.uiState = UIManager.UIState.run;
		UIManager.useSkill = true;
		Time.timeScale = 1;
		NGUITools.Destroy(gameObject);
	}
	
	/// <summary>
	/// 按钮消息。
	/// </summary>
	/// <param name='obj'>
	/// Object.
	/// </param>
	void ButtonMessage(GameObject obj)
	{
		buttonName = obj.name;		
		
		switch(buttonName)
		{
		case "Continue":			
			MMSDK.Buy(MMSDK.PayPoint.Resurrection,gameObject);
			break;		
		case "Return":
			// Time must be restored here because Start froze it.
			Time.timeScale = 1;
			UIManager.UIManagerScript.UpdateMenu(UIManager.UIState.GameFail);
			NGUITools.Destroy(gameObject);
			
			break;
		}
	}
}
