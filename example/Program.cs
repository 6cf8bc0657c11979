/*
 * Runs one level with no editor: builds the scene, opens the main menu and a loading screen, and
 * steps frames until the game state turns to run. It then takes a TNT from the pool, makes it the
 * player's target and steps 300 more frames, printing the player, the TNT and the pooled bullets
 * and missiles every 30.
 */
using System;
using UnityEngine;

// The start: plays the engine's part for one level at 30 frames a second.
const float frame = 1 / 30f;
var scene = Scene.Build();
UIManager.UIManagerScript.UpdateMenu(UIManager.UIState.MainMenu);
NGUITools.AddChild(UIManager.SpecialEffect, scene.loading);
Console.WriteLine("Loading...");
while (UIManager.gameState != UIManager.GameState.run) Engine.Step(frame);
Console.WriteLine("Level loaded: " + UIManager.uiState + " screen, game " + UIManager.gameState);

var tnt = ObjectBuffer.InstantiateObject(0, 0, new Vector3(0, 0, 6), Quaternion.identity).GetComponent<NPCTNT>();
PlayerManager.playerTarget = tnt.transform;
UIManager.selectPlayerTarget = true;
for (int i = 1; i <= 300; i++)
{
	Engine.Step(frame);
	if (i % 30 == 0)
		Console.WriteLine($"{Time.time:F0}s game {UIManager.gameState}, player {PlayerManager.playerState} blood {PlayerManager.playerBlood:F1}, gold {PlayerManager.playerGoldNum}, " +
			$"TNT {(tnt.gameObject.active ? "active" : "pooled")} blood {tnt.damageScript.curBlood}/{tnt.damageScript.maxBlood} distance {tnt.npcDis:F2}, " +
			$"bullets {scene.InUse(1, 2)}, missiles {scene.InUse(1, 11)}");
}
