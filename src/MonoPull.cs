/*
 * Recycles GameObjects per key: Return deactivates an object and stacks it, and Pop reactivates
 * the most recently returned one. When that key's stack is empty or missing, Pop instantiates the
 * Resources asset of that key instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonoPull : MonoBehaviour {

	public static MonoPull Instance;
	private Dictionary<string, List<GameObject>> pull = new Dictionary<string, List<GameObject>>();

	void Awake () {
		Instance = this;
	}

	public GameObject Pop (string key) {
		List<GameObject> list;
		if (pull.TryGetValue(key, out list) && list.Count > 0) {
			GameObject obj = list[list.Count - 1];
			list.RemoveAt(list.Count - 1);
			obj.SetActive(true);
			return obj;
		}
		return (GameObject)Instantiate(Resources.Load(key, typeof(GameObject)));
	}

	public void Return (GameObject obj, string key) {
		obj.SetActive(false);
		if (!pull.ContainsKey(key)) {
			pull[key] = new List<GameObject>();
		}
		pull[key].Add(obj);
	}
}
