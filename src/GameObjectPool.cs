/*
 * Reuses instances of one prefab. Spawn pops an idle instance and reactivates it, or instantiates
 * a new one and runs the optional init callback when none is idle. Unspawn deactivates an instance
 * and pushes it back onto the available stack. Every created instance is also recorded in all, so
 * counts, UnspawnAll and ForEach cover both spawned and idle instances. Activation uses
 * SetActiveRecursively or the active flag, as chosen in the constructor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GameObjectPool {
			
	//-- Unity component
	private GameObject prefab;
	
	//-- Components for managing GameObjects used in the pool
	private Stack available = new Stack();
	private ArrayList all = new ArrayList();
	
	//-- Optional function called whenever a new GameObject is instantiated
	private System.Action<GameObject> initializationFunction = null;
	
	//-- Activate function for all objects is set recursively?
	private bool setActiveRecursively = false;
	
	// CONSTRUCTOR
	public GameObjectPool(GameObject prefab, int initialCapacity, System.Action<GameObject> initializationFunction, bool setActiveRecursively) {
		
		this.prefab = prefab;
		// This sets the z of the prefab asset itself to 0.
		Vector3 prefabPosition = this.prefab.transform.position;
		prefabPosition.z = 0;
		this.prefab.transform.position = prefabPosition;
		
		// The capacity only presizes the collections; zero or a negative value uses their default
		// sizes.
		if (initialCapacity > 0) {
			available = new Stack(initialCapacity);
			all = new ArrayList(initialCapacity);
		}
		else {
			available = new Stack();
			all = new ArrayList();				
		} 
		
		this.initializationFunction = initializationFunction;
		this.setActiveRecursively = setActiveRecursively;
	}
	
	// public methods
	public virtual GameObject Spawn(Vector3 position, Quaternion rotation) {
		GameObject obj = null;
		if (available.Count == 0) {
			// A fresh instance is not passed through SetActive, so it keeps the prefab's active
			// state.
			obj = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
			if (initializationFunction != null) initializationFunction(obj);
			all.Add(obj);
		}
		else {
			obj = available.Pop() as GameObject;
			Transform trans = obj.transform;
			trans.position = position;
			trans.rotation = rotation;
			SetActive(obj, true);
		}
		return obj;
	}
	
	public virtual bool Unspawn(GameObject obj) {
		bool result = false;
		// Because of the Contains check, unspawning the same object twice does nothing the second
		// time and returns false.
		if (!available.Contains(obj)) {
			available.Push(obj);
			SetActive(obj, false);
			result = true;
		}
		return result;		
	}
	
	public virtual void PrePopulate(int count) {
		GameObject[] temp = new GameObject[count];
		// Idle instances are popped first, so with 2 idle and count 5 only 3 new instances are
		// created; all 5 are then pushed back as idle.
		for (int c = 0; c < count; c++) {
			temp[c] = Spawn(Vector3.zero, Quaternion.identity);
			SetActive(temp[c], false);
		}		
		for (int d = 0; d < count; d++) Unspawn(temp[d]);		// add all to available stack
	}
	
	public virtual void UnspawnAll() {
		for (int c = 0; c < all.Count; c++) {
			GameObject obj = all[c] as GameObject;
			// Only active instances are unspawned; inactive ones are skipped.
			if (obj.active) Unspawn(obj);
		}
	}
	
	public virtual void Clear() {
		// Active instances are deactivated first, then both collections are emptied; the instances
		// themselves are not destroyed.
		UnspawnAll();	// clear gameobjects
		available.Clear();		// clear Stack
		all.Clear();		// clear ArrayList
	}
	
	public virtual int GetActiveCount() {
		// For example, 7 created instances with 2 idle gives 5 active.
		return all.Count - available.Count;
	}
	
	public virtual int GetAvailableCount() {
		return available.Count;
	}
	
	public virtual GameObject GetPrefab() {
		return prefab;
	}
	
	public virtual void ForEach(System.Action<GameObject> func, bool activeOnly) {
		for (int c = 0; c < all.Count; c++) {
			GameObject obj = all[c] as GameObject;
			// With activeOnly false, every created instance is visited.
			if (!activeOnly || obj.active) func( obj );
		}
	}
	
	// Helpers
	private void SetActive(GameObject obj, bool val) {
		if (setActiveRecursively) {
			obj.SetActiveRecursively(val);
		} else {
			obj.active = val;
		}
	}
	
}
