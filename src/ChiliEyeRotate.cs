/*
 * Spins the object about its local z axis at 90 degrees per second.
 */
using UnityEngine;
 
[System.Serializable]
public class ChiliEyeRotate : MonoBehaviour {
	public virtual void Update () {
		transform.RotateAroundLocal(Vector3.forward, 90 * Mathf.Deg2Rad * Time.deltaTime);
	}
}
