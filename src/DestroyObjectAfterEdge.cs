/*
 * When the object stops being rendered and is below the bottom of the main camera's view, removes
 * it, or removes the assigned destroyGameObject instead. Platforms are handed back through
 * PlatformSpawner, food pickups through PickupablesFactory, and anything else is destroyed.
 */
using UnityEngine;
 
[System.Serializable]
public class DestroyObjectAfterEdge : MonoBehaviour {
	
	private Transform myTransform;
		
	public	GameObject destroyGameObject;
	
	private	float	mOffset;
	
	public virtual void Start () {
		myTransform = transform;
	}
	
	public virtual void OnBecameInvisible () {
		if (transform.gameObject.active == true)
		if (Camera.main != null)
			if (myTransform.position.y < Camera.main.transform.position.y - Config.screenHeight*0.5f) {
				if (destroyGameObject) {
					if (destroyGameObject.GetComponent<Platform>()) {
						PlatformSpawner.instance.DestroyPlatform(destroyGameObject);
					} else if (destroyGameObject.GetComponent<PickupableFood>()) {
						PickupablesFactory.instance.DestroyPickup(destroyGameObject);
					} else
						Destroy(destroyGameObject);
				}
				else {
					if (gameObject.GetComponent<Platform>()) {
						PlatformSpawner.instance.DestroyPlatform(gameObject);
					} else if (gameObject.GetComponent<PickupableFood>()) {
						PickupablesFactory.instance.DestroyPickup(gameObject);
					} else
						Destroy(gameObject);
				}
			}
	}
	
}
