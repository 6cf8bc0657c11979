/*
 * Checks ObjectBuffer's pooling and where the data comes from: the level list read in the editor,
 * the list kept on a device, and a pooled enemy's blood by type and wave.
 */
using UnityEngine;
using Xunit;

public class DataTests : LevelTest
{
	[Fact]
	public void PoolReusesInactiveCopiesInTurnAndDestroysOverflowCopies()
	{
		var pos = new Vector3(1, 0, 2);
		// Pool (1, 11) holds two copies; a third request gives a spare named CanDestroy, which a
		// return destroys rather than keeps.
		GameObject a = ObjectBuffer.InstantiateObject(1, 11, pos, Quaternion.identity), b = ObjectBuffer.InstantiateObject(1, 11, pos, Quaternion.identity);
		Assert.True(a.active && b.active && a != b);
		Assert.Equal(pos, a.transform.position);

		GameObject extra = ObjectBuffer.InstantiateObject(1, 11, pos, Quaternion.identity);
		Assert.Equal("CanDestroy", extra.name);
		ObjectBuffer.DestroyBufferObject(extra);
		Assert.True(extra == null);

		ObjectBuffer.DestroyBufferObject(a);
		ObjectBuffer.DestroyBufferObject(b);
		Assert.False(a.active || a == null);
		// The last slot handed out was b, so the search wraps round to a; returning a then sends
		// the next search on to b.
		Assert.Same(a, ObjectBuffer.InstantiateObject(1, 11, pos, Quaternion.identity));
		ObjectBuffer.DestroyBufferObject(a);
		// The search resumes after the slot last handed out.
		Assert.Same(b, ObjectBuffer.InstantiateObject(1, 11, pos, Quaternion.identity));
	}

	[Fact]
	public void LevelListIsReadFromTankXmlInTheEditor()
	{
		// One frame lets NPCList start and fill NPCList.list: 50 levels from the xml, with level 2
		// having no waves.
		Engine.Step(Frame);
		GameLevels[] levels = NPCList.list.gameLevels;
		Assert.Equal(50, levels.Length);
		Assert.Equal(2, levels[0].waves.Length);
		Assert.Equal(20f, levels[0].waves[1].time);
		Assert.Equal(new[] { 0, 3, 4 }, levels[0].waves[1].npcGroup);
		Assert.Equal(new[] { 3, 5 }, levels[9].waves[0].npcGroup);
		Assert.Empty(levels[2].waves);
	}

	[Fact]
	public void LevelListKeepsItsOwnDataOffTheEditor()
	{
		// On Android, the array set on the component is kept as it is.
		Application.platform = RuntimePlatform.Android;
		var own = new[] { new GameLevels { waves = new[] { new Wave { time = 5, npcGroup = new[] { 1 } } } } };
		scene.level.GetComponent<NPCList>().gameLevels = own;
		Engine.Step(Frame);
		Assert.Same(own, NPCList.list.gameLevels);
	}

	[Fact]
	public void PooledNpcTakesItsBloodFromTheTableForItsTypeAndWave()
	{
		// Type 0 at wave 3 gives 18 blood, both max and current.
		NPCManager.currentWaveNum = 3;
		var damage = ObjectBuffer.InstantiateObject(0, 0, new Vector3(0, 0, 9), Quaternion.identity).GetComponent<NpcApplyDamage>();
		Assert.Equal(18, damage.maxBlood);
		Assert.Equal(18, damage.curBlood);
	}
}
