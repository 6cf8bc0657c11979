/*
 * Pools prefab instances so objects can be reused instead of being created and destroyed. Awake
 * groups each Buffers entry under its own child object and fills every Buffer with inactive
 * copies. InstantiateObject takes one from a pool, places it and activates it. DestroyBufferObject
 * deactivates pooled objects and destroys overflow copies.
 */
using UnityEngine;
[System.Serializable]
public class Buffers
{
	public string name;//buffer池名字
	public Buffer[] buffer;
}
[System.Serializable]
public class Buffer
{
	public GameObject prefab;
	[HideInInspector]
	public Transform bufferParent;
	public int bufferSize;
	private GameObject objParent;
	private GameObject[] objects;
	private GameObject obj;
	private int index = 0;
	/// <summary>
	/// bufferParent must be set first, as Awake does, because the pool root is parented under it.
	/// </summary>
	public void Init()
	{
		objects = new GameObject[bufferSize];
		objParent = new GameObject(prefab.name);
		objParent.transform.parent = bufferParent;
		for (int i = 0; i < bufferSize; i++) {
			objects[i] = Object.Instantiate(prefab)as GameObject;
			objects[i].transform.parent = objParent.transform;
			objects[i].SetActiveRecursively(false);
		}
	}
	
	public GameObject GetGameObject()
	{
		// Scans at most bufferSize slots round-robin from index and stops at the first inactive
		// one. With size 3, index 1, slot 1 active and slot 2 inactive, slot 2 is returned and
		// index becomes 0.
		for (int i = 0; i < bufferSize; i++) {
			obj = objects[index];
			index = (index+1)%bufferSize;
			if(!obj.active)
			{
				break;
			}
		}
		if(obj == null)
		{
			obj = Object.Instantiate(prefab)as GameObject;
			obj.name = "CanDestroy";
			obj.SetActiveRecursively(false);
			obj.transform.parent = objParent.transform;
		}
		else if(obj.active)//如果所有Buffer对象都在使用，那么就重新实例化
		{
			// Overflow copies are named CanDestroy so that DestroyBufferObject destroys them
			// rather than pooling them.
			obj = Object.Instantiate(prefab)as GameObject;
			obj.name = "CanDestroy";
			obj.SetActiveRecursively(false);
			obj.transform.parent = objParent.transform;
		}
		return obj;
	}
}
public class ObjectBuffer : MonoBehaviour
{
	static ObjectBuffer objectBuffer;
	public Buffers[] buffer;
	// Use this for initialization
	void Awake ()
	{
		objectBuffer = this;
		for (int i = 0; i < buffer.Length; i++) {
			GameObject obj = new GameObject(buffer[i].name);
			obj.transform.parent = transform;
			for (int j = 0; j < buffer[i].buffer.Length; j++) {
				buffer[i].buffer[j].bufferParent = obj.transform;
				buffer[i].buffer[j].Init();
			}
		}
	}
	public static GameObject InstantiateObject(int bufferIndex,int objectIndex,Vector3 pos,Quaternion mRotation)
	{	
		if(objectIndex >= objectBuffer.buffer[bufferIndex].buffer.Length) print(objectIndex);
		GameObject obj = objectBuffer.buffer[bufferIndex].buffer[objectIndex].GetGameObject();
		obj.transform.position = pos;
		obj.transform.rotation = mRotation;
		// Activation comes after placement, so enabled scripts start at the new position and
		// rotation.
		obj.SetActiveRecursively(true);
		return obj;
	}
	public static void DestroyBufferObject(GameObject obj)
	{
		if(obj.name == "CanDestroy")
		{
			Destroy(obj);
		}
		else
		{
			obj.SetActiveRecursively(false);
		}
	}

}
