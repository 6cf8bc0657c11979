/*
 * Gift-bag popup: "Receive" requests purchase 19 from MMSDK.Buy with this object, and "Close" just
 * destroys it.
 */
using UnityEngine;

public class GiftBag : MonoBehaviour {
	
	void Start() {
		
	}
	
	void BuyChange() {
        // Grants six of each item plus 150000 gold, removes the popup, then saves.
        UIManager.payOne[0] = 1;
        UIManager.BombNum += 6;
        PlayerManager.playerGoldNum += 150000;
        UIManager.SkillNum += 6;
        UIManager.GodNum += 6;
        UIManager.CoinMagnetNum += 6;
        Destroy(gameObject);
        UIManager.SaveData();
	}
	
	void ButtonMessage( GameObject obj ) {
        switch (obj.name)
        {
            case "Receive":
                    MMSDK.Buy(19, gameObject);
                break;
            case "Close":
				Destroy(gameObject);
				break;
		}
	}
}
