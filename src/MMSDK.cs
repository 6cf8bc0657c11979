using UnityEngine;

/// <summary>
/// Purchases: orders a pay point from the billing service and, once paid, gives what it sells.
/// </summary>
public class MMSDK
{
	public enum PayPoint { Pay60 = 0, Pay300 = 1, Pay600 = 2, Resurrection = 8 }

	public static void Buy (PayPoint payPoint, GameObject buyer)
	{
		Buy((int)payPoint, buyer);
	}

	public static void Buy (int payPoint, GameObject buyer)
	{
		if (!Billing.Order(payPoint)) return;
		PlayerAttribute tank = PlayerManager.playerAttribute[PlayerManager.currentTank];
		switch (payPoint)
		{
		case 0: PlayerManager.AddGold(60); break;
		case 1: PlayerManager.AddGold(300); break;
		case 2: PlayerManager.AddGold(600); break;
		// One-key upgrade of the current tank.
		case 3: tank.weaponsLevel = 10; break;
		case 4: tank.ArmorLevel = 10; break;
		case 5: tank.moveSpeedLevel = 10; break;
		case 6: tank.attackSpeedLevel = 10; break;
		case 7: tank.turretSpeedLevel = 10; break;
		}
		// Points such as the gift bag (19) and Resurrection are given by the buyer's BuyChange.
		buyer.SendMessage("BuyChange", SendMessageOptions.DontRequireReceiver);
		UIManager.SaveData();
	}
}
