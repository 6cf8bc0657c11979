/*
 * On showing, grants gold based on the wave plus one skill and one bomb, saves, and closes on any
 * button.
 */
using UnityEngine;

public class Reward : MonoBehaviour {
	
	public UILabel[] numLabel;
	
	void Start ()
	{
		// Integer division gives 100 gold per started block of ten waves, so wave 25 gives
		// (2+1)*100 = 300.
		numLabel[2].text = "x"+(((NPCManager.currentWaveNum/10)+1) *100).ToString();
		PlayerManager.AddGold(((NPCManager.currentWaveNum/10)+1) *100);
		numLabel[1].text = "x1";
		UIManager.SkillNum++;
		numLabel[0].text = "x1";
		UIManager.BombNum++;
		UIManager.SaveData();
	}
	
	void ButtonMessage(GameObject obj)
	{
		Destroy(gameObject);	
	}
}
