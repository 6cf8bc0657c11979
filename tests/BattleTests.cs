/*
 * Drives a built level frame by frame and checks combat: the tank's aim and bursts, its
 * animations, props, skill and bombs, the enemy's chase and steering, the mine, the TNT blast, hit
 * flashes with the health bar, and the player's death. Pooled objects come from ObjectBuffer by a
 * group and an index, and the scene helpers find or count the copies of a pool by the same pair.
 * Where damage sums are checked, the wave is set to 49, where a TNT's blood is 2160.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : LevelTest
{
	/// <summary>
	/// Yaw 180 makes the spawn face -z, which points at the origin from a spawn on the +z axis.
	/// </summary>
	static NPCTNT SpawnTNT(Vector3 position, float yaw = 180)
	{
		return ObjectBuffer.InstantiateObject(0, 0, position, Quaternion.Euler(0, yaw, 0)).GetComponent<NPCTNT>();
	}

	/// <summary>
	/// A bare object whose position alone is the aim point once it is set as
	/// PlayerManager.playerTarget.
	/// </summary>
	static Transform Target(Vector3 position)
	{
		var target = Scene.Make("Target").transform;
		target.position = position;
		return target;
	}

	[Fact]
	public void TankAimsAndFiresBurstsAndMissilesAtItsTarget()
	{
		// Giving the tank a facing direction makes it move, which the walk check below needs.
		scene.tank.weapons.rotation = Quaternion.Euler(270, 45, 0);
		scene.tank.movement.facingDirection = Vector3.forward;
		Play();
		PlayerManager.playerTarget = Target(new Vector3(5, 0, 5));
		Run(0.1f);
		// One volley: three bullets a bullet point, at -10, 0 and +10 degrees from the turret's yaw.
		Assert.Equal(new float[] { 35, 35, 45, 45, 55, 55 }, scene.Used(1, 2).Select(b => System.MathF.Round(b.rotation.eulerAngles.y)).OrderBy(y => y));
		Assert.Equal(1, scene.InUse(1, 11));
		Assert.True(scene.tank.anima.IsPlaying("walk"));
		Assert.True(scene.player.GetComponent<AudioSource>().isPlaying);
		Run(1.1f);
		// Thirty bullets in use at 1.2 s is five volleys of six; the count is higher by 1.5 s, so
		// a new burst has begun in between.
		Assert.Equal(30, scene.InUse(1, 2));
		Run(0.3f);
		Assert.True(scene.InUse(1, 2) > 30);

		PlayerManager.playerTarget = Target(new Vector3(0, 0, -5));
		// The new target lies straight down -z, so within 3 s the turret yaw swings from 45 to 180
		// while its pitch stays 270.
		Run(3);
		Vector3 turret = scene.tank.weapons.rotation.eulerAngles;
		Assert.Equal(270, turret.x, 0.5);
		Assert.Equal(180, turret.y, 0.5);
	}

	[Fact]
	public void TankStartsNoBurstWithoutTargetAndDoesNothingWhilePaused()
	{
		Play();
		PlayerManager.playerTarget = Target(new Vector3(0, 0, 5));
		Run(0.1f);
		// Once the target is dropped, the firing sound is off by 1.3 s and the bullet count stays
		// fixed for 1.5 s more.
		PlayerManager.playerTarget = null;
		Run(1.2f);
		int fired = scene.InUse(1, 2);
		Assert.False(scene.player.GetComponent<AudioSource>().isPlaying);
		Run(1.5f);
		Assert.Equal(fired, scene.InUse(1, 2));

		UIManager.gameState = UIManager.GameState.Pause;
		PlayerManager.playerTarget = Target(new Vector3(0, 0, 5));
		Run(1.5f);
		Assert.Equal(fired, scene.InUse(1, 2));
		Assert.False(scene.player.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void FastTankFliesForwardWhenMovingAndBackWhenStopping()
	{
		// At move speed level 12, fly replaces walk; it plays at speed 1 while moving and at -1
		// once the facing direction is zero.
		PlayerManager.playerAttribute[0].moveSpeedLevel = 12;
		Play();
		scene.tank.movement.facingDirection = Vector3.forward;
		Run(0.1f);
		Assert.True(scene.tank.anima.IsPlaying("fly") && !scene.tank.anima.IsPlaying("walk"));
		Assert.Equal(1, scene.tank.anima["fly"].speed);
		scene.tank.movement.facingDirection = Vector3.zero;
		Run(0.1f);
		Assert.Equal(-1, scene.tank.anima["fly"].speed);
	}

	[Fact]
	public void ShieldAndMagnetFollowTheProps()
	{
		Play();
		Run(0.1f);
		Assert.False(scene.tank.shield.active || scene.tank.magnetRender[0].enabled);
		UIManager.shieldProp = 1;
		UIManager.magnetProp = 1;
		Run(0.1f);
		Assert.True(scene.tank.shield.active && scene.tank.magnetRender[0].enabled);
		Assert.True(scene.tank.magnetAnima.IsPlaying("idle"));
		// Level invincibility alone keeps the shield on, while the magnet renderer follows only
		// its own prop.
		UIManager.shieldProp = 0;
		UIManager.currentLevelInvincible = true;
		UIManager.magnetProp = 0;
		Run(0.1f);
		Assert.True(scene.tank.shield.active);
		Assert.False(scene.tank.magnetRender[0].enabled);
	}

	[Fact]
	public void SkillShowsItsEffectAndHitsEveryEnemyOnceBetweenOneAndTwoSeconds()
	{
		NPCManager.currentWaveNum = 49;
		NpcApplyDamage near = SpawnTNT(new Vector3(0, 0, 8)).damageScript, far = SpawnTNT(new Vector3(9, 0, -9)).damageScript;
		Engine.Step(Frame);
		// The skill takes 2000 from each enemy, far or near, between 0.9 and 1.1 s (2160 to 160),
		// and it does not hit again in the 1.5 s after.
		scene.tank.Skill();
		Assert.Equal(new Vector3(0, 5, 1), scene.Holder(1, 10).GetChild(0).position);
		Run(0.9f);
		Assert.Equal(2160, near.curBlood);
		Run(0.2f);
		Assert.Equal(160, near.curBlood);
		Assert.Equal(160, far.curBlood);
		Run(1.5f);
		Assert.Equal(160, near.curBlood);
		Assert.False(NPCManager.destroyNPCBullet);
	}

	[Fact]
	public void SkillEffectGoesToTheScreenCentreWhenTheTankIsOffCentre()
	{
		Engine.Step(Frame);
		// Moving the tank to x 4 does not carry the effect with it: the effect lands at (0, 9, 0).
		scene.player.transform.position = new Vector3(4, 0, 0);
		scene.tank.Skill();
		Assert.True(new Vector3(0, 9, 0) == scene.Holder(1, 10).GetChild(0).position);
	}

	[Fact]
	public void BombsLieOnARingAndHurtTheEnemyThatTouchesThem()
	{
		NPCManager.currentWaveNum = 49;
		Engine.Step(Frame);
		scene.player.transform.position = new Vector3(1, 0, 1);
		// Six bombs land 1.5 units from the tank at (1, 0, 1), to three decimal places.
		scene.tank.PutBomb();
		Transform holder = scene.Holder(1, 9);
		Assert.Equal(6, scene.InUse(1, 9));
		for (int i = 0; i < 6; i++) Assert.Equal(1.5f, Vector3.Distance(holder.GetChild(i).position, scene.player.transform.position), 3);

		NPCTNT tnt = SpawnTNT(new Vector3(9, 0, 9));
		// The player's own collider sets nothing off; the TNT's takes 400 from its 2160 blood and
		// spends the bomb that hit it.
		holder.GetChild(0).gameObject.SendMessage("OnTriggerEnter", scene.player.GetComponent<Collider>());
		Assert.Equal(6, scene.InUse(1, 9));
		holder.GetChild(0).gameObject.SendMessage("OnTriggerEnter", tnt.GetComponent<Collider>());
		Assert.Equal(1760, tnt.damageScript.curBlood);
		Assert.Equal(5, scene.InUse(1, 9));
	}

	[Fact]
	public void EnemyChasesThePlayerAndStopsAtItsStopDistance()
	{
		NPCTNT tnt = SpawnTNT(new Vector3(0, 0, 6));
		// Before Play the enemy holds still; after Play it closes about 2 units a second along z,
		// with x at 0, and it freezes once npcDis is within stopDistance.
		Run(1);
		Assert.Equal(6, tnt.transform.position.z);
		Play();
		Run(1);
		Assert.Equal(4, tnt.transform.position.z, 1);
		Assert.Equal(0, tnt.transform.position.x, 2);
		Run(2);
		Vector3 stopped = tnt.transform.position;
		Assert.True(tnt.npcDis <= tnt.stopDistance);
		Run(0.3f);
		Assert.Equal(stopped, tnt.transform.position);
	}

	// Flags: 0 front, 1 and 3 one side, 2 and 4 the other; turn: -1 toward target[0], 1 toward target[1].
	[Theory]
	[InlineData(new[] { 0 }, -1)]
	[InlineData(new[] { 0, 1 }, 1)]
	[InlineData(new[] { 0, 3, 2 }, 0)]
	[InlineData(new[] { 1 }, 1)]
	[InlineData(new[] { 2 }, -1)]
	[InlineData(new[] { 3 }, 1)]
	[InlineData(new[] { 4 }, -1)]
	public void EnemySteersAroundBlockedSides(int[] blocked, int turn)
	{
		Play();
		NPCTNT tnt = SpawnTNT(new Vector3(0, 0, 10));
		Engine.Step(Frame);
		var ai = tnt.GetComponent<NPCAI>();
		// The yaw starts at 180: a -1 turn must bring it below 179 and a 1 turn above 181, while
		// with the front and both sides blocked the enemy stays where it started.
		foreach (int i in blocked) ai.direction[i] = true;
		Vector3 start = tnt.transform.position;
		Run(0.3f);
		float yaw = tnt.transform.rotation.eulerAngles.y;
		if (turn == 0) Assert.Equal(start, tnt.transform.position);
		else Assert.True(turn < 0 ? yaw < 179 : yaw > 181, "yaw " + yaw);
	}

	[Fact]
	public void MineHasFortyBloodOnEveryEnableAndHurtsThePlayerItTouches()
	{
		GameObject mine = ObjectBuffer.InstantiateObject(0, 1, new Vector3(0, 0, 3), Quaternion.identity);
		var damage = mine.GetComponent<NpcApplyDamage>();
		Assert.Equal(40, damage.curBlood);
		// After a 10 hit, a return to the pool and a re-enable, the mine is back at 40 blood, not
		// 30.
		damage.ApplyDamage(10);
		ObjectBuffer.DestroyBufferObject(mine);
		mine.SetActiveRecursively(true);
		Assert.Equal(40, damage.curBlood);

		// A TNT touching the mine leaves it active; the player's touch takes 30 of 100 blood and
		// spends the mine.
		mine.SendMessage("OnTriggerEnter", ObjectBuffer.InstantiateObject(0, 0, Vector3.zero, Quaternion.identity).GetComponent<Collider>());
		Assert.True(mine.active);
		mine.SendMessage("OnTriggerEnter", scene.player.GetComponent<Collider>());
		Assert.Equal(70, PlayerManager.playerBlood);
		Assert.False(mine.active);
	}

	[Fact]
	public void TntStopsWarnsAndExplodesOneSecondLater()
	{
		Play();
		NPCTNT tnt = SpawnTNT(new Vector3(0, 0, 3));
		float stop = 0;
		// npcDis stays 0 until the enemy first measures it, so the loop waits past that too; stop
		// ends up as the time of the frame in which the enemy came within stopDistance.
		while (tnt.npcDis == 0 || tnt.npcDis > tnt.stopDistance) { Engine.Step(Frame); stop = Time.time; }
		Assert.True(tnt.mAnima.IsPlaying("stop") && tnt.audioSou.isPlaying && tnt.audioSou.loop);
		while (tnt.gameObject.active) Engine.Step(Frame);
		// It goes off 1 to 1.1 s after stopping, takes 8 * 0.3 = 2.4 blood, and uses one copy from
		// each of the two effect pools.
		Assert.InRange(Time.time - stop, 1, 1.1f);
		Assert.Equal(100 - 8 * 0.3f, PlayerManager.playerBlood, 3);
		Assert.Equal(1, scene.InUse(4, 0));
		Assert.Equal(1, scene.InUse(4, 1));
	}

	[Fact]
	public void TntMakesNoEffectsAtLowQualityAndPausesItsSoundWithTheGame()
	{
		UIManager.gameQuality = UIManager.GameQuality.Low;
		Play();
		NPCTNT tnt = SpawnTNT(new Vector3(0, 0, 1));
		Run(0.2f);
		Assert.True(tnt.audioSou.isPlaying);
		// Pausing silences the TNT, yet 1.3 s after it spawns it is gone, and at low quality
		// neither effect pool is used.
		UIManager.gameState = UIManager.GameState.Pause;
		Run(0.1f);
		Assert.False(tnt.audioSou.isPlaying);
		Run(1);
		Assert.False(tnt.gameObject.active);
		Assert.Equal(0, scene.InUse(4, 0) + scene.InUse(4, 1));
	}

	[Fact]
	public void KilledTntBlastsOnlyAPlayerWithinOneUnit()
	{
		NPCTNT far = SpawnTNT(new Vector3(0, 0, 5)), near = SpawnTNT(new Vector3(0, 0, 1));
		Run(0.6f);
		// Killed 5 units away, beyond the one-unit range, it leaves the player at 100.
		far.damageScript.ApplyDamage(100);
		Assert.False(far.gameObject.active);
		Assert.Equal(100, PlayerManager.playerBlood);
		// Killed after its warning, it does not go off again when its explosion was due.
		near.damageScript.ApplyDamage(100);
		Run(0.5f);
		Assert.Equal(100 - 8 * 0.3f, PlayerManager.playerBlood, 3);
	}

	[Fact]
	public void HitEnemyFlashesShowsItsBarThenDies()
	{
		NPCManager.currentWaveNum = 49;
		NPCTNT tnt = SpawnTNT(new Vector3(0, 0, 5));
		NpcApplyDamage damage = tnt.damageScript;
		// Half of 2160: the hit swaps in mat[1] until 0.2 s, and the bar's x is 50 times the blood
		// fraction, here 25.
		damage.ApplyDamage(1080);
		Assert.Equal(1080, damage.curBlood);
		Assert.Same(damage.mat[1], damage.myRender[0].material);
		Run(0.2f);
		Assert.Same(damage.mat[0], damage.myRender[0].material);
		Transform bar = UIManager.SpecialEffect.transform.GetChild(0);
		Assert.True(bar.gameObject.active);
		Assert.Equal(new Vector3(25, 5, 1), bar.localScale);
		Run(2.5f);
		// A boss hit of 540 leaves a quarter of the blood, so x is 12.5 and the height doubles to
		// 10; the bar hides between 2.9 and 3.1 s after that hit.
		damage.boss = true;
		damage.ApplyDamage(540);
		Run(2.9f);
		Assert.Equal(new Vector3(12.5f, 10, 1), bar.localScale);
		Run(0.2f);
		Assert.False(bar.gameObject.active);

		// While gameOver is 1, hits are ignored; the next killing hit disables the enemy and
		// destroys its bar.
		UIManager.gameOver = 1;
		damage.ApplyDamage(540);
		Assert.Equal(540, damage.curBlood);
		UIManager.gameOver = 0;
		damage.ApplyDamage(540);
		Assert.False(tnt.gameObject.active);
		Assert.True(bar == null);
		// Killed mid-flash and reused from the pool, it still flashes on a hit.
		SpawnTNT(new Vector3(0, 0, 50));
		Assert.Same(tnt, SpawnTNT(new Vector3(0, 0, 5)));
		damage.ApplyDamage(1);
		Assert.Same(damage.mat[1], damage.myRender[0].material);
	}

	[Fact]
	public void PlayerDiesIntoTheResurrectionScreenUnlessShielded()
	{
		Play();
		// A 60 hit takes 100 down to 40; a shield prop or level invincibility each blocks one
		// further hit.
		PlayerManager.ApplyNPCDamage(60);
		Assert.Equal(40, PlayerManager.playerBlood);
		UIManager.shieldProp = 1;
		PlayerManager.ApplyNPCDamage(60);
		UIManager.shieldProp = 0;
		UIManager.currentLevelInvincible = true;
		PlayerManager.ApplyNPCDamage(60);
		Assert.Equal(40, PlayerManager.playerBlood);
		UIManager.currentLevelInvincible = false;
		// The fatal hit sets Dead, pauses and opens the resurrection menu; hits after that still
		// subtract, to 40 - 60 = -20.
		PlayerManager.ApplyNPCDamage(60);
		Assert.Equal(PlayerManager.PlayerState.Dead, PlayerManager.playerState);
		Assert.Equal(UIManager.GameState.Pause, UIManager.gameState);
		Assert.NotNull(UIManager.UIManagerScript.currentMenu[(int)UIManager.UIState.Resurrection].menu.GetComponent<Resurrection>());
		PlayerManager.ApplyNPCDamage(60);
		Assert.Equal(-20, PlayerManager.playerBlood);
	}
}
