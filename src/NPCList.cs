/*
 * Builds wave tables for 50 levels from an XML file when running in the Windows editor, and
 * exposes the component through a static reference. Start loads the document, allocates the
 * levels, sizes each level's wave array from its matching elements, and then fills each wave's
 * time and group from element attributes. Each step needs the arrays made by the step before it.
 */
using UnityEngine;
using System.Xml;

[System.Serializable]
public class Wave
{
	public float time;//时间
	public int[] npcGroup;//怪物群
}
[System.Serializable]
public class GameLevels
{
	public Wave[] waves;
}
[ExecuteInEditMode] 
public class NPCList : MonoBehaviour
{
	public GameLevels[] gameLevels;
	XmlDocument xml = new XmlDocument();
	string level;
	public static NPCList list;
	// Use this for initialization
	void Start ()
	{
		list = this;
		// Outside the Windows editor nothing is loaded, so gameLevels keeps its serialized values.
		if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			xml.XmlResolver = null;
			xml.Load(Application.dataPath + "/Tank.xml");
			GetLevels();
			GetWave();
			GetGroup();
		}
	}	
	void GetLevels()
	{
		gameLevels = new GameLevels[50];
		for (int i = 0; i < gameLevels.Length; i++) {
			gameLevels[i] = new GameLevels();	
		}
	}
	//得到波数
	void GetWave()
	{
		for (int i = 0; i < gameLevels.Length; i++) {
			// Tag names are zero-padded below ten: i = 0 looks up level01 and i = 9 looks up
			// level10. A level with no matching elements gets an empty wave array.
			if(i >= 9)
			{
				gameLevels[i].waves = new Wave[xml.DocumentElement.SelectNodes("level"+(i+1)).Count];
				for (int j = 0; j < gameLevels[i].waves.Length; j++) {
					gameLevels[i].waves[j] = new Wave();
				}
			}
			else
			{
				gameLevels[i].waves = new Wave[xml.DocumentElement.SelectNodes("level0"+(i+1)).Count];
				for (int j = 0; j < gameLevels[i].waves.Length; j++) {
					gameLevels[i].waves[j] = new Wave();
				}			
			}
		}
	}
	void GetGroup()
	{
		for (int i = 0; i < gameLevels.Length; i++) {
			if(i >= 9)
			{
				level = "level"+(i+1);
			}
			else
			{
				level = "level0"+(i+1);
			}
			for (int j = 0; j < gameLevels[i].waves.Length; j++) {
				// Each matching element is one wave, in document order. Attribute 0 is the time
				// and every later attribute becomes one group entry, so an element with three
				// attributes yields a time plus two ints.
				gameLevels[i].waves[j].time = float.Parse(xml.DocumentElement.SelectNodes(level)[j].Attributes[0].InnerText);
				gameLevels[i].waves[j].npcGroup = new int[xml.DocumentElement.SelectNodes(level)[j].Attributes.Count-1];
				for (int k = 0; k < gameLevels[i].waves[j].npcGroup.Length; k++) {
					gameLevels[i].waves[j].npcGroup[k] = int.Parse(xml.DocumentElement.SelectNodes(level)[j].Attributes[k+1].InnerText);
				}
			}
		}
	}

}
