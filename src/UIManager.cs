/*
 * Keeps game and UI state in statics, which Awake fills with this script, its object as the root
 * that menus are cloned under, and the main camera. UpdateMenu shows the menu for a UI state and,
 * for run, starts play; SaveData writes the counters, gold and the current tank's levels to
 * PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// Game and screen state: shows each state's menu under the UI root and saves the player's
/// counters.
/// </summary>
public class UIManager : MonoBehaviour
{
	public enum GameState { Pause, run }
	// currentMenu is indexed by these values.
	public enum UIState { MainMenu, run = 10, Resurrection, GameFail }
	public enum GameQuality { Low, High }

	public static UIManager UIManagerScript;
	public static GameState gameState;
	public static UIState uiState;
	public static GameQuality gameQuality = GameQuality.High;
	public static int[] payOne = new int[1];
	public static int BombNum, SkillNum, GodNum, CoinMagnetNum, gameOver;
	public static int speedProp, shieldProp, magnetProp;
	public static bool selectPlayerTarget, currentLevelInvincible, useSkill;
	public static float SoundVulome = 1;
	public static GameObject SpecialEffect;
	public static Camera mainCamera;

	public Camera uiCamera;
	public Menu[] currentMenu;
	public GameObject giftBag;

	void Awake ()
	{
		UIManagerScript = this;
		SpecialEffect = gameObject;
		// Camera.main is read only here, so the main camera must already be active when this
		// object wakes.
		mainCamera = Camera.main;
	}

	public void UpdateMenu (UIState state)
	{
		uiState = state;
		// The state's value is the index, e.g. run = 10 clones currentMenu[10].prefab; each call
		// adds a clone and menu keeps the newest.
		currentMenu[(int)state].menu = NGUITools.AddChild(SpecialEffect, currentMenu[(int)state].prefab);
		if (state == UIState.run)
		{
			gameState = GameState.run;
			Time.timeScale = 1;
		}
	}

	public void ShowGiftBag ()
	{
		NGUITools.AddChild(SpecialEffect, giftBag);
	}

	public static void SaveData ()
	{
		PlayerPrefs.SetInt("BombNum", BombNum);
		PlayerPrefs.SetInt("SkillNum", SkillNum);
		PlayerPrefs.SetInt("GodNum", GodNum);
		PlayerPrefs.SetInt("CoinMagnetNum", CoinMagnetNum);
		PlayerPrefs.SetInt("PayOne", payOne[0]);
		PlayerPrefs.SetInt("Gold", PlayerManager.playerGoldNum);
		PlayerAttribute tank = PlayerManager.playerAttribute[PlayerManager.currentTank];
		// Keys carry the tank index: for tank 1 this writes Tank1WeaponsLevel, Tank1ArmorLevel and
		// so on. playerAttribute comes from PlayerManager.Awake, so that must run first.
		string key = "Tank" + PlayerManager.currentTank;
		PlayerPrefs.SetInt(key + "WeaponsLevel", tank.weaponsLevel);
		PlayerPrefs.SetInt(key + "ArmorLevel", tank.ArmorLevel);
		PlayerPrefs.SetInt(key + "MoveSpeedLevel", tank.moveSpeedLevel);
		PlayerPrefs.SetInt(key + "AttackSpeedLevel", tank.attackSpeedLevel);
		PlayerPrefs.SetInt(key + "TurretSpeedLevel", tank.turretSpeedLevel);
	}
}

[System.Serializable]
public class Menu
{
	public GameObject prefab;
	public GameObject menu;
}
