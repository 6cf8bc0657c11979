using UnityEngine;

[System.Serializable]
public class PlayerAttribute
{
	public int weaponsLevel, ArmorLevel, moveSpeedLevel, attackSpeedLevel, turretSpeedLevel;
	public float[] turretSpeed = new float[11];   // one entry a level
}

/// <summary>
/// The player's tank: its state, blood, gold and the attributes of each tank.
/// </summary>
public class PlayerManager : MonoBehaviour
{
	public enum PlayerState { Live, Dead, Resurrection }

	public static PlayerState playerState;
	public static int playerGoldNum;
	public static Transform playerTarget;
	public static Transform playerTransform;
	public static PlayerAttribute[] playerAttribute;
	public static int currentTank;
	public static float playerBlood;

	public float maxBlood = 100;
	public PlayerAttribute[] attribute;

	void Awake ()
	{
		playerTransform = transform;
		playerAttribute = attribute;
		playerBlood = maxBlood;
		playerState = PlayerState.Live;
	}

	void Update ()
	{
		// A paid resurrection sets Resurrection; the tank comes back with full blood.
		if (playerState == PlayerState.Resurrection)
		{
			playerState = PlayerState.Live;
			playerBlood = maxBlood;
		}
	}

	public static void ApplyNPCDamage (float damage)
	{
		if (UIManager.shieldProp > 0 || UIManager.currentLevelInvincible || playerState != PlayerState.Live) return;
		playerBlood -= damage;
		if (playerBlood <= 0)
		{
			playerState = PlayerState.Dead;
			UIManager.gameState = UIManager.GameState.Pause;
			UIManager.UIManagerScript.UpdateMenu(UIManager.UIState.Resurrection);
		}
	}

	public static void AddGold (int gold)
	{
		playerGoldNum += gold;
	}
}
