// Stand-in for NGUI, the UI library of the screens: only the members the scripts call, written
// from their callers.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	float lastTime = -1;

	// Real seconds since the last call.
	protected float UpdateRealTimeDelta()
	{
		float delta = lastTime < 0 ? 0 : Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;
		return delta;
	}
}

public class UITweener : IgnoreTimeScale
{
	public float duration = 1;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public float factor;
	float direction = 1;

	void OnEnable()
	{
		UpdateRealTimeDelta();
	}

	void Update()
	{
		factor += UpdateRealTimeDelta() / duration * direction;
		if (direction > 0 ? factor < 1 : factor > 0) return;
		factor = direction > 0 ? 1 : 0;
		enabled = false;
		if (eventReceiver && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}

	// Plays the tween back the other way.
	public void Toggle()
	{
		direction = -direction;
		enabled = true;
	}
}

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;

	public void ChangeSprite(string name)
	{
		spriteName = name;
	}
}

public static class NGUITools
{
	/// <summary>
	/// Unlike NGUI's AddChild, this one activates the copy, copies no layer and needs a prefab and
	/// a parent that aren't null.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		go.SetActive(true);
		return go;
	}

	public static void Destroy(Object obj)
	{
		Object.Destroy(obj);
	}

	public static void SetActive(GameObject go, bool state)
	{
		go.SetActiveRecursively(state);
	}
}
