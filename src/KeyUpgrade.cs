/*
 * Upgrade panel for the current tank: it pauses the game, shows one indicator in obj for each
 * attribute at the maximum level 10, and sends upgrade clicks below that level to MMSDK.Buy with
 * product ids 3 to 7. "Return" toggles the tweens, blocks further clicks until AnimateFinished
 * runs, then restores the menu for UIManager.uiState and destroys the panel.
 */
using UnityEngine;

public class KeyUpgrade : MonoBehaviour {

	public UITweener[] tweenTrans;
	private bool isClickButton;
	private string buttonName;

    public GameObject[] obj;
	
	// Use this for initialization
	void Start () {
		Time.timeScale = 0;
        // Called directly so the indicators match the levels on the first frame instead of waiting
        // for the first Update.
        Update();
	}
	
	// Update is called once per frame
	void Update () {
        // Each attribute maps to one slot of obj: 0 weapons, 1 armor, 2 move speed, 3 attack
        // speed, 4 turret speed; a slot shows only when its level equals 10.
        if (PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsLevel == 10)                 //攻击力
        {
            obj[0].SetActive(true);
        }
        else
        {
            obj[0].SetActive(false);
        }
        if (PlayerManager.playerAttribute[PlayerManager.currentTank].ArmorLevel == 10)
        {
            obj[1].SetActive(true);
        }
        else
        {
            obj[1].SetActive(false);
        }
        if (PlayerManager.playerAttribute[PlayerManager.currentTank].moveSpeedLevel == 10)
        {
            obj[2].SetActive(true);
        }
        else
        {
            obj[2].SetActive(false);
        }
        if (PlayerManager.playerAttribute[PlayerManager.currentTank].attackSpeedLevel == 10)
        {
            obj[3].SetActive(true);
        }
        else
        {
            obj[3].SetActive(false);
        }
        if (PlayerManager.playerAttribute[PlayerManager.currentTank].turretSpeedLevel == 10)
        {
            obj[4].SetActive(true);
        }
        else
        {
            obj[4].SetActive(false);
        }
	}

    void PlayAnimate()
	{
		// Set before toggling so ButtonMessage ignores clicks while the tweens play.
		isClickButton = true;
		
		for(int i=0; i<tweenTrans.Length; i++)
		{
			tweenTrans[i].Toggle();	
		}
	}
	
	void AnimateFinished()
	{
		switch( buttonName )
		{
			case "Return":
				UIManager.UIManagerScript.UpdateMenu( UIManager.uiState );
				NGUITools.Destroy( gameObject );
				break;
		}
		
		// Cleared for any button name, so the next click is accepted again.
		buttonName = string.Empty;
		isClickButton = false;
		 
	}

    void ButtonMessage(GameObject obj)
    {
        if (isClickButton)
        {
            return;
        }
        buttonName = obj.name;
        switch (buttonName)
        {
            case "Return":
                PlayAnimate();
                break;
            case "Upgrade_BG01":
                // Only levels below 10 can be bought, e.g. weaponsLevel 9 calls Buy(3), while 10
                // makes the click do nothing.
                if (PlayerManager.playerAttribute[PlayerManager.currentTank].weaponsLevel < 10)
                {
                    MMSDK.Buy(3, gameObject);
                }
                break;
            case "Upgrade_BG02":
                if (PlayerManager.playerAttribute[PlayerManager.currentTank].ArmorLevel < 10)
                {
                    MMSDK.Buy(4, gameObject);
                }
                break;
            case "Upgrade_BG03":
                if (PlayerManager.playerAttribute[PlayerManager.currentTank].moveSpeedLevel < 10)
                {
                    MMSDK.Buy(5, gameObject);
                }
                break;
            case "Upgrade_BG04":
                if (PlayerManager.playerAttribute[PlayerManager.currentTank].attackSpeedLevel < 10)
                {
                    MMSDK.Buy(6, gameObject);
                }
                break;
            case "Upgrade_BG05":
                if (PlayerManager.playerAttribute[PlayerManager.currentTank].turretSpeedLevel < 10)
                {
                    MMSDK.Buy(7, gameObject);
                }
                break;
        }
    }
}
