/*
 * Checks the screens: builds small prefabs from bare objects, shows copies under the UI root,
 * sends button messages, steps frames, and reads the statics, time scale and menus. Menu index 0
 * is the main menu, 10 the run menu, 11 resurrection and 12 the fail screen. Logged captures
 * console output, where calls to the analytics class show on Android.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ScreenTests : LevelTest
{
	// Records the messages a menu is sent.
	class MenuRecorder : MonoBehaviour
	{
		public string received = "";
		/// <summary>
		/// Each handler appends its name, so received gives order: "ChangeLevel ChangeSprite" means
		/// ChangeLevel came first.
		/// </summary>
		void ChangeLevel() { received += "ChangeLevel "; }
		void ChangeSprite() { received += "ChangeSprite"; }
	}

	static string Logged(Action action)
	{
		var log = new StringWriter();
		TextWriter console = Console.Out;
		// The finally puts the console back even if the action throws.
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	static T Screen<T>(string name) where T : MonoBehaviour, new()
	{
		return Scene.Make(name).AddComponent<T>();
	}

	static UITweener[] Tween(GameObject prefab)
	{
		// One tween child that sends AnimateFinished to the prefab when it finishes.
		var tween = Scene.Make("Tween", prefab).AddComponent<UITweener>();
		tween.eventReceiver = prefab;
		tween.callWhenFinished = "AnimateFinished";
		return new[] { tween };
	}

	[Fact]
	public void AnalyticsReachTheJavaClassOnAndroidOnly()
	{
		// Nothing from the analytics class is printed in the editor; on Android the first frame
		// prints its init and resume calls, and the level start goes out as one more.
		Assert.DoesNotContain("UMeng", Logged(() => { Engine.Step(Frame); UMengSdk.StartLevel("1"); }));
		Engine.Clear();
		Application.platform = RuntimePlatform.Android;
		Scene.Build();
		string log = Logged(() => { Engine.Step(Frame); UMengSdk.StartLevel("1"); });
		Assert.Contains("com.galtatia.u_meng.UMeng.Init(com.unity3d.player.UnityPlayer.currentActivity, True)", log);
		Assert.Contains("com.galtatia.u_meng.UMeng.onResume(com.unity3d.player.UnityPlayer.currentActivity)", log);
		Assert.Contains("com.galtatia.u_meng.UMeng.StartLevel(1)", log);
	}

	[Fact]
	public void LoadingShowsATipAndItsBarThenStartsTheGame()
	{
		UIManager.UIManagerScript.UpdateMenu(UIManager.UIState.MainMenu);
		GameObject mainMenu = UIManager.UIManagerScript.currentMenu[0].menu, loading = Show(scene.loading);
		// At three frames the tip has text and the bar is 132 wide; by 0.6 s both screens are
		// destroyed and the game runs at time scale 1.
		Run(0.1f);
		var screen = loading.GetComponent<Loading>();
		Assert.False(string.IsNullOrEmpty(screen.tip.text));
		Assert.Equal(132, screen.loadSprite.localScale.x, 3);
		Run(0.5f);
		Assert.True(loading == null && mainMenu == null);
		Assert.True(UIManager.UIManagerScript.currentMenu[10].menu.active);
		Assert.Equal(UIManager.GameState.run, UIManager.gameState);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void InformationGoesBackToTheMainMenu()
	{
		GameObject information = Show(Screen<Information>("Information").gameObject);
		Click(information, "Back");
		Assert.True(information == null);
		Assert.Equal(UIManager.UIState.MainMenu, UIManager.uiState);
		Assert.True(UIManager.UIManagerScript.currentMenu[0].menu.active);
	}

	[Fact]
	public void UnlockTipEnablesTheLabelOfItsType()
	{
		var tip = Screen<UnlockTip>("UnlockTip");
		var prefab = tip.gameObject;
		// LackGold0 turns on only the third of the four labels, which all start disabled; the
		// checks read the shown copy.
		tip.type = "LackGold0";
		tip.tipLabel = new UILabel[4];
		for (int i = 0; i < 4; i++) (tip.tipLabel[i] = Scene.Make("Label", prefab).AddComponent<UILabel>()).enabled = false;
		tip = Show(prefab).GetComponent<UnlockTip>();
		Engine.Step(Frame);
		Assert.Equal(new[] { false, false, true, false }, Array.ConvertAll(tip.tipLabel, l => l.enabled));
	}

	[Fact]
	public void RewardGivesGoldByWaveASkillAndABomb()
	{
		// At wave 25 the reward is 300 gold, shown as x300 and saved under Gold, plus one skill
		// and one bomb.
		NPCManager.currentWaveNum = 25;
		var prefab = Screen<Reward>("Reward").gameObject;
		prefab.GetComponent<Reward>().numLabel = new[] { Scene.Make("Bomb", prefab).AddComponent<UILabel>(), Scene.Make("Skill", prefab).AddComponent<UILabel>(), Scene.Make("Gold", prefab).AddComponent<UILabel>() };
		var reward = Show(prefab).GetComponent<Reward>();
		Engine.Step(Frame);
		Assert.Equal("x300", reward.numLabel[2].text);
		Assert.Equal(300, PlayerManager.playerGoldNum);
		Assert.Equal(1, UIManager.SkillNum);
		Assert.Equal(1, UIManager.BombNum);
		Assert.Equal(300, PlayerPrefs.GetInt("Gold"));
	}

	[Fact]
	public void GiftBagGivesItsPackOnlyWhenPaid()
	{
		GameObject bag = Show(scene.giftBag);
		// Unpaid, Receive changes nothing; paid, it gives 150000 gold and six of each item, saves
		// PayOne and closes the bag.
		Click(bag, "Receive");
		Assert.True(bag && PlayerManager.playerGoldNum == 0 && UIManager.payOne[0] == 0);
		Billing.paid = true;
		Click(bag, "Receive");
		Assert.True(bag == null);
		Assert.Equal(150000, PlayerManager.playerGoldNum);
		Assert.Equal(new[] { 6, 6, 6, 6 }, new[] { UIManager.BombNum, UIManager.SkillNum, UIManager.GodNum, UIManager.CoinMagnetNum });
		Assert.Equal(1, PlayerPrefs.GetInt("PayOne"));
		bag = Show(scene.giftBag);
		Click(bag, "Close");
		Assert.True(bag == null);
	}

	[Fact]
	public void ShopSellsGoldOffersTheGiftBagAndReturns()
	{
		UIManager.UIManagerScript.UpdateMenu(UIManager.UIState.run);
		GameObject shopPrefab = Screen<Pay>("Pay").gameObject;
		shopPrefab.GetComponent<Pay>().tweenTrans = Tween(shopPrefab);
		GameObject shop = Show(shopPrefab);
		// Unpaid, Buy01 adds nothing; paid, the three gold buttons add 960, and after Buy04 one
		// gift bag shows, then two within 1.1 s.
		Click(shop, "Buy01");
		Assert.Equal(0, PlayerManager.playerGoldNum);
		Billing.paid = true;
		foreach (string button in new[] { "Buy01", "Buy02", "Buy03" }) Click(shop, button);
		Assert.Equal(960, PlayerManager.playerGoldNum);
		Click(shop, "Buy04");
		Assert.Equal(1, Shown<GiftBag>());
		Run(1.1f);
		Assert.Equal(2, Shown<GiftBag>());

		// After Return, buttons are ignored; within 1.1 s the shop is gone and a new run menu has
		// replaced the old one.
		Click(shop, "Return");
		Click(shop, "Buy01");
		Assert.Equal(960, PlayerManager.playerGoldNum);
		GameObject runMenu = UIManager.UIManagerScript.currentMenu[10].menu;
		Run(1.1f);
		Assert.True(shop == null);
		Assert.NotSame(runMenu, UIManager.UIManagerScript.currentMenu[10].menu);

		// Once the pack is bought, showing the shop again adds no gift bag.
		UIManager.payOne[0] = 1;
		Show(shopPrefab);
		Run(1.1f);
		Assert.Equal(2, Shown<GiftBag>());
	}

	[Fact]
	public void KeyUpgradeFreezesTimeMarksFullLevelsAndBuysUpgrades()
	{
		UIManager.uiState = UIManager.UIState.run;
		PlayerAttribute tank = PlayerManager.playerAttribute[0];
		// Level 10 is full, so only the turret mark, the fifth, shows; the first frame stops time.
		tank.turretSpeedLevel = 10;
		var upgrade = Screen<KeyUpgrade>("KeyUpgrade");
		upgrade.tweenTrans = Tween(upgrade.gameObject);
		upgrade.obj = new GameObject[5];
		for (int i = 0; i < 5; i++) upgrade.obj[i] = Scene.Make("Max", upgrade.gameObject);
		GameObject screen = Show(upgrade.gameObject);
		GameObject[] marks = screen.GetComponent<KeyUpgrade>().obj;
		Engine.Step(Frame);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(new[] { false, false, false, false, true }, Array.ConvertAll(marks, m => m.active));

		// Unpaid, a click buys nothing; paid, each button takes its level straight to 10.
		Click(screen, "Upgrade_BG01");
		Assert.Equal(0, tank.weaponsLevel);
		Billing.paid = true;
		for (int i = 1; i <= 4; i++) Click(screen, "Upgrade_BG0" + i);
		Engine.Step(Frame);
		Assert.Equal(new[] { 10, 10, 10, 10 }, new[] { tank.weaponsLevel, tank.ArmorLevel, tank.moveSpeedLevel, tank.attackSpeedLevel });
		Assert.Equal(new[] { true, true, true, true, true }, Array.ConvertAll(marks, m => m.active));

		Run(1.1f);
		Click(screen, "Return");
		Run(1.1f);
		Assert.True(screen == null);
		Assert.True(UIManager.UIManagerScript.currentMenu[10].menu.active);
	}

	[Fact]
	public void ResurrectionFlashesInRealTimeAndRevivesWhenPaid()
	{
		// Full damage opens the resurrection menu and stops time, yet its sprite changes within
		// 0.35 s.
		PlayerManager.ApplyNPCDamage(100);
		GameObject screen = UIManager.UIManagerScript.currentMenu[11].menu;
		var sprite = screen.GetComponent<Resurrection>().ResurrectionSprite;
		Engine.Step(Frame);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(UIManager.UIState.Resurrection, UIManager.uiState);
		string first = sprite.spriteName;
		Run(0.35f);
		Assert.NotEqual(first, sprite.spriteName);

		// Paid Continue closes the screen, grants a shield prop, restores 100 blood and resumes
		// play.
		Click(screen, "Continue");
		Assert.True(screen);
		Billing.paid = true;
		Click(screen, "Continue");
		Engine.Step(Frame);
		Assert.True(screen == null);
		Assert.Equal(1, UIManager.shieldProp);
		Assert.Equal(PlayerManager.PlayerState.Live, PlayerManager.playerState);
		Assert.Equal(100, PlayerManager.playerBlood);
		Assert.True(UIManager.gameState == UIManager.GameState.run && UIManager.uiState == UIManager.UIState.run && Time.timeScale == 1);
	}

	[Fact]
	public void ResurrectionReturnShowsTheFailScreen()
	{
		GameObject screen = Show(UIManager.UIManagerScript.currentMenu[11].prefab);
		Engine.Step(Frame);
		// Return sets time scale back to 1 and opens the fail screen.
		Click(screen, "Return");
		Assert.True(screen == null);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(UIManager.UIState.GameFail, UIManager.uiState);
		Assert.True(UIManager.UIManagerScript.currentMenu[12].menu.active);
	}

	[Fact]
	public void ClickGuidePausesNearTheTargetAndHandsOverToTheFiringGuide()
	{
		Play();
		var click = Screen<GuideClick>("GuideClick");
		click.obj = Scene.Make("Prompt", click.gameObject);
		GameObject guide = Show(click.gameObject), prompt = guide.GetComponent<GuideClick>().obj;
		PlayerManager.playerTarget = Scene.Make("Target").transform;
		// A target 2.9 units away pauses play and shows the prompt on the next frame.
		PlayerManager.playerTarget.position = new Vector3(0, 0, 2.9f);
		Engine.Step(Frame);
		Assert.True(UIManager.gameState == UIManager.GameState.Pause && Time.timeScale == 0 && prompt.active);

		// Selecting it resumes play and marks guide[0]; the firing guide replaces this one between
		// 2.9 and 3.1 s later.
		UIManager.selectPlayerTarget = true;
		Engine.Step(Frame);
		Assert.True(UIManager.gameState == UIManager.GameState.run && Time.timeScale == 1 && !prompt.active);
		Assert.Equal(1, NPCManager.guide[0]);
		Run(2.9f);
		Assert.Equal(0, Shown<GuideFire>());
		Run(0.2f);
		Assert.True(guide == null);
		Assert.Equal(1, Shown<GuideFire>());
	}

	[Fact]
	public void FiringGuidePromptsThenUpgradesTheWeapon()
	{
		// The recorder goes on the run-menu prefab before Play, so the run menu built from it
		// records messages.
		UIManager.UIManagerScript.currentMenu[10].prefab.AddComponent<MenuRecorder>();
		Play();
		GameObject guide = Show(scene.level.GetComponent<NPCManager>().guideFire);
		GameObject[] prompts = guide.GetComponent<GuideFire>().obj;
		// Both prompts appear between 0.7 and 0.9 s, with time stopped.
		Run(0.7f);
		Assert.False(prompts[0].active || prompts[1].active);
		Run(0.2f);
		Assert.True(prompts[0].active && prompts[1].active);
		Assert.Equal(0, Time.timeScale);

		guide.SendMessage("UpgradeButton", new GameObject("UpgradeButton1"));
		Assert.True(guide == null);
		Assert.Equal(3, PlayerManager.playerAttribute[0].weaponsLevel);
		Assert.Equal("ChangeLevel ChangeSprite", UIManager.UIManagerScript.currentMenu[10].menu.GetComponent<MenuRecorder>().received);
		Assert.Equal(3, NPCManager.guideState);
		Assert.Equal(1, NPCManager.guide[2]);
	}
}
