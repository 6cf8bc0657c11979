/*
 * Base for the level tests: its constructor resets the engine and the game's statics, then builds
 * a scene. Its helpers step time, start play, show and click screens, and count the screens shown.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a freshly built level, the engine emptied and the game's statics as at launch.
/// </summary>
public abstract class LevelTest
{
	/// <summary>
	/// Run steps the rounded count of whole frames of 1/30 s, so Run(0.1f) is three frames and
	/// Run(1.1f) is 33.
	/// </summary>
	protected const float Frame = 1 / 30f;
	protected readonly Scene scene;

	protected LevelTest()
	{
		// These statics outlive each test; all are set before Scene.Build, so the new level reads
		// launch values.
		Engine.Clear();
		Billing.paid = false;
		Application.platform = RuntimePlatform.WindowsEditor;
		UIManager.gameState = UIManager.GameState.Pause;
		UIManager.uiState = UIManager.UIState.MainMenu;
		UIManager.gameQuality = UIManager.GameQuality.High;
		UIManager.payOne = new int[1];
		UIManager.BombNum = UIManager.SkillNum = UIManager.GodNum = UIManager.CoinMagnetNum = UIManager.gameOver = 0;
		UIManager.speedProp = UIManager.shieldProp = UIManager.magnetProp = 0;
		UIManager.selectPlayerTarget = UIManager.currentLevelInvincible = false;
		PlayerManager.playerGoldNum = 0;
		PlayerManager.playerTarget = null;
		NPCManager.guide = new int[3];
		NPCManager.guideState = NPCManager.currentWaveNum = 0;
		NPCManager.destroyNPCBullet = false;
		scene = Scene.Build();
	}

	protected static void Run(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / Frame); i++) Engine.Step(Frame);
	}

	protected static void Play()
	{
		UIManager.UIManagerScript.UpdateMenu(UIManager.UIState.run);
	}

	protected static GameObject Show(GameObject prefab)
	{
		return NGUITools.AddChild(UIManager.SpecialEffect, prefab);
	}

	/// <summary>
	/// The button is a new object with that name, passed as the ButtonMessage argument.
	/// </summary>
	protected static void Click(GameObject screen, string button)
	{
		screen.SendMessage("ButtonMessage", new GameObject(button));
	}

	// The screens of a type under the UI root.
	protected static int Shown<T>() where T : Component
	{
		Transform root = UIManager.SpecialEffect.transform;
		int count = 0;
		// Only direct children are counted.
		for (int i = 0; i < root.childCount; i++) if (root.GetChild(i).GetComponent<T>() != null) count++;
		return count;
	}
}
