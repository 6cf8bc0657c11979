using UnityEngine;

/// <summary>
/// Wave and guide state of the level.
/// </summary>
public class NPCManager : MonoBehaviour
{
	public static int[] guide = new int[3];
	public static int guideState;
	public static int currentWaveNum;
	public static bool destroyNPCBullet;

	public GameObject guideFire;

	void Update ()
	{
		// GuideClick hands over with state 1: show the firing guide once.
		if (guideState == 1)
		{
			NGUITools.AddChild(UIManager.SpecialEffect, guideFire);
			guideState = 2;
		}
	}
}
