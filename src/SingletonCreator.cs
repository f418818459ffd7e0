/*
 * Keeps one persistent holder for singleton prefabs: the first copy survives scene loads and
 * instantiates each non-null prefab at the origin as its child, so those objects persist too;
 * later copies destroy themselves.
 */
using UnityEngine;

[System.Serializable]
public class SingletonCreator : MonoBehaviour {
	public GameObject[] singletons;
	[System.NonSerialized]
	private static SingletonCreator instance;
	public virtual void Awake() {
		if (instance) {
			Object.Destroy(gameObject);
		} else {
			DontDestroyOnLoad(gameObject);
			instance = this;
			GameObject singleton;
			foreach (GameObject singletonPrefab in singletons) {
				if (!singletonPrefab) {
					continue;
				}
				singleton = (GameObject)Instantiate(singletonPrefab, Vector3.zero, Quaternion.identity);
				singleton.transform.parent = transform;
			}
		}
	}
}
