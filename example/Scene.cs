/*
 * Builds one level's objects in code and keeps handles to those a host reads: the UI root, level,
 * player and tank, the enemy prefabs and the pools. Build wires everything first, then activates
 * the cameras, UI root, level, pools and player in that order. Holder, Used and InUse count pooled
 * copies by the group and index of their buffer.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds one level's scene with the real scripts, as the editor does when it loads it: each
/// object is made inactive, its components are added and wired, then it is activated. Prefabs
/// stay inactive.
/// </summary>
public class Scene
{
	public GameObject uiRoot, level, player, loading, tnt, mine, giftBag;
	public PC03 tank;
	public ObjectBuffer pools;

	/// <summary>
	/// A root starts inactive, so scripts added to it get no Awake or OnEnable until it, or a copy
	/// of it, is activated; a child stays active itself and follows its parent.
	/// </summary>
	public static GameObject Make(string name, GameObject parent = null)
	{
		var go = new GameObject(name);
		if (parent == null) go.SetActive(false);
		else go.transform.parent = parent.transform;
		return go;
	}

	// The holder of one prefab's pooled copies.
	public Transform Holder(int group, int index)
	{
		// Takes the ObjectBuffer's child at group, then that child's child at index; Program asks
		// (1, 2) for the bullets and (1, 11) for the missiles, their places in pools.buffer.
		return pools.transform.GetChild(group).GetChild(index);
	}

	// Pooled objects of one prefab that are in use.
	public List<Transform> Used(int group, int index)
	{
		Transform holder = Holder(group, index);
		var used = new List<Transform>();
		for (int i = 0; i < holder.childCount; i++) if (holder.GetChild(i).gameObject.active) used.Add(holder.GetChild(i));
		return used;
	}

	public int InUse(int group, int index)
	{
		return Used(group, index).Count;
	}

	static Buffer Pool(GameObject prefab, int size)
	{
		return new Buffer { prefab = prefab, bufferSize = size };
	}

	/// <summary>
	/// Wires an enemy prefab for damage: the Enemy tag, a collider and an NpcApplyDamage tied to
	/// its Enemy, with Normal and Flash materials; the caller stores the result as damageScript.
	/// </summary>
	static NpcApplyDamage Damage(GameObject go, Enemy enemy, GameObject bloodBar, GameObject explosion)
	{
		go.tag = "Enemy";
		go.AddComponent<Collider>();
		var damage = go.AddComponent<NpcApplyDamage>();
		damage.enemy = enemy;
		damage.myRender = new Renderer[] { go.AddComponent<MeshRenderer>() };
		damage.mat = new[] { new Material { name = "Normal" }, new Material { name = "Flash" } };
		damage.bloodBarPrefab = bloodBar;
		damage.explodeObj = explosion.transform;
		return damage;
	}

	public static Scene Build()
	{
		var s = new Scene();
		var camera = Make("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 10, 0);
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		var uiCamera = Make("UI Camera");

		s.uiRoot = Make("UI Root");
		var ui = s.uiRoot.AddComponent<UIManager>();
		ui.uiCamera = uiCamera.AddComponent<Camera>();
		// Thirteen entries so any UIState value, up to GameFail = 12, is a valid index; only 0,
		// 10, 11 and 12 get a prefab, and the others keep null.
		ui.currentMenu = new Menu[13];
		for (int i = 0; i < ui.currentMenu.Length; i++) ui.currentMenu[i] = new Menu();
		ui.currentMenu[0].prefab = Make("MainMenu");
		ui.currentMenu[10].prefab = Make("RunMenu");
		var resurrection = Make("Resurrection");
		resurrection.AddComponent<Resurrection>().ResurrectionSprite = Make("Sprite", resurrection).AddComponent<UISprite>();
		ui.currentMenu[11].prefab = resurrection;
		ui.currentMenu[12].prefab = Make("GameFail");
		s.giftBag = ui.giftBag = Make("GiftBag");
		ui.giftBag.AddComponent<GiftBag>();
		s.loading = Make("Loading");
		var load = s.loading.AddComponent<Loading>();
		load.loadSprite = Make("Bar", s.loading).transform;
		load.tip = Make("Tip", s.loading).AddComponent<UILabel>();

		var level = s.level = Make("Level");
		level.AddComponent<SDKInit>();
		level.AddComponent<NPCAttribute>();
		level.AddComponent<NPCList>();
		var guideFire = Make("GuideFire");
		guideFire.AddComponent<GuideFire>().obj = new[] { Make("FirePrompt", guideFire), Make("UpgradePrompt", guideFire) };
		level.AddComponent<NPCManager>().guideFire = guideFire;

		GameObject bloodBar = Make("BloodBar"), explosion = Make("Explosion");
		s.tnt = Make("TNT");
		var tnt = s.tnt.AddComponent<NPCTNT>();
		var ai = s.tnt.AddComponent<NPCAI>();
		tnt.damageScript = Damage(s.tnt, tnt, bloodBar, explosion);
		tnt.stopDistance = 1;
		tnt.mAnima = s.tnt.AddComponent<Animation>();
		tnt.audioSou = s.tnt.AddComponent<AudioSource>();
		tnt.fire01 = Make("Fire");
		tnt.tntExplode = Make("TNTExplode").transform;
		ai.npc = tnt;
		// Aim points 2 left and 2 right of the TNT and 1 forward in its local space; as children
		// they are copied with each TNT.
		ai.target = new[] { Make("Left", s.tnt).transform, Make("Right", s.tnt).transform };
		ai.target[0].localPosition = new Vector3(-2, 0, 1);
		ai.target[1].localPosition = new Vector3(2, 0, 1);
		s.mine = Make("Mine");
		var mine = s.mine.AddComponent<NPCBomb>();
		mine.damageScript = Damage(s.mine, mine, bloodBar, explosion);
		mine.explosion = Make("MineExplosion");

		var pcBomb = Make("PCBomb");
		var bomb = pcBomb.AddComponent<PCBomb>();
		bomb.thisTransform = pcBomb.transform;
		bomb.explosion = Make("BombExplosion");
		// Twelve slots so each shell's index is its place in the PC group; unused slots get size-0
		// pools, and only 2 (30 bullets), 9 (6 PC bombs), 10 (1 skill effect) and 11 (2 missiles)
		// get a size.
		var shells = new Buffer[12];
		for (int i = 0; i < shells.Length; i++) shells[i] = Pool(Make("Shell" + i), 0);
		shells[2] = Pool(Make("Bullet"), 30);
		shells[9] = Pool(pcBomb, 6);
		shells[10] = Pool(Make("SkillEffect"), 1);
		shells[11] = Pool(Make("Missile"), 2);
		s.pools = Make("ObjectBuffer").AddComponent<ObjectBuffer>();
		// Group numbers follow this order: 0 NPC with TNT then mine, 1 PC, 2 NPCBullet and 3 Gold
		// with no pools, 4 Effect.
		s.pools.buffer = new[] {
			new Buffers { name = "NPC", buffer = new[] { Pool(s.tnt, 2), Pool(s.mine, 2) } },
			new Buffers { name = "PC", buffer = shells },
			new Buffers { name = "NPCBullet", buffer = new Buffer[0] },
			new Buffers { name = "Gold", buffer = new Buffer[0] },
			new Buffers { name = "Effect", buffer = new[] { Pool(Make("TNTFire"), 2), Pool(Make("TNTSmoke"), 2) } },
		};

		s.player = Make("Player");
		s.player.tag = "PC";
		s.player.AddComponent<Collider>();
		// Turret speed for level i is 2 + i, so level 0 gives 2 and level 10 gives 12; the
		// attribute list holds one tank, index 0.
		var speeds = new float[11];
		for (int i = 0; i < speeds.Length; i++) speeds[i] = 2 + i;
		s.player.AddComponent<PlayerManager>().attribute = new[] { new PlayerAttribute { turretSpeed = speeds } };
		s.tank = s.player.AddComponent<PC03>();
		s.tank.movement = s.player.AddComponent<MovementMotor>();
		s.tank.anima = s.player.AddComponent<Animation>();
		s.player.AddComponent<AudioSource>();
		var turret = Make("Turret", s.player);
		s.tank.weapons = turret.transform;
		s.tank.bulletPos = new[] { Make("BulletPos1", turret).transform, Make("BulletPos2", turret).transform };
		s.tank.guidePos = new[] { Make("MissilePos1", turret).transform, Make("MissilePos2", turret).transform };
		var muzzle = Make("Muzzle", turret);
		s.tank.muzzle = new[] { muzzle.AddComponent<MuzzleFlashAnimate>() };
		s.tank.muzzle[0].fireRender = muzzle.AddComponent<MeshRenderer>();
		s.tank.shield = Make("Shield", s.player);
		var magnet = Make("Magnet", s.player);
		s.tank.magnetAnima = magnet.AddComponent<Animation>();
		s.tank.magnetRender = new[] { magnet.AddComponent<MeshRenderer>() };

		// The main camera goes live before the UI root because UIManager.Awake reads Camera.main,
		// which finds only live objects tagged MainCamera; every root left out of this list stays
		// inactive.
		foreach (var go in new[] { camera, uiCamera, s.uiRoot, level, s.pools.gameObject, s.player }) go.SetActive(true);
		return s;
	}
}
