/*
 * Fills the area above the camera with pooled background sprites, stacking them upward at random
 * vertical gaps, and recycles the lowest sprite once it has dropped below the view. Start scales
 * the gap range to the screen width, builds and pre-fills the pool, then calls Reset. Each Update
 * first spawns elements until the spawn cursor passes the top of the view. It then checks only the
 * first element of bgArray: that element is returned to the pool when it is fully below the view,
 * or, with scrollDown, gets a new element spawned beneath it. bgArray is kept ordered from lowest
 * to highest, and ArrangeBgObjects sets each element's z from its index.
 */
using UnityEngine;
using System.Collections.Generic;
 
[System.Serializable]
public class BackgroundSpawner : MonoBehaviour {
	
	public	Transform		prefab;
	
	public 	string[]		spriteNames;
	/// <summary>
	/// This is a fraction of the screen width, because it is multiplied by Config.screenWidth when
	/// an element is placed.
	/// </summary>
	public	float			spawnX = 0;
	/// <summary>
	/// Local y at which the next element spawns; it only grows as elements are added on top.
	/// </summary>
	public	float			mLastElementY = -400;
	public	float			minOffset = 0;
	public	float			maxOffset = 960;
	public	bool			scrollDown = false;
	public	bool			flipX = false;
	
	private	Transform		myTransform;
	/// <summary>
	/// Ordered from lowest to highest, since new top elements are appended and new bottom elements
	/// are inserted at index 0.
	/// </summary>
	private List<Transform>	bgArray;
	
	private	GameObjectPool	spritesPool;
	
	private	float			spriteScale = 1;
	
	public virtual void Start() {
		// For example, a Config.screenWidth of 320 gives 0.5, which halves both the gap range and
		// the sprite scale.
		spriteScale = Config.screenWidth / 640f;
		minOffset *= spriteScale;
		maxOffset *= spriteScale;
		
		spritesPool = new GameObjectPool(prefab.gameObject, 5, InitializeGameObject, true);
		spritesPool.PrePopulate(5);
		
		myTransform = transform;
		bgArray = new List<Transform>();
		
		Reset();
	}
	
	/// <summary>
	/// Pool callback that runs once for each newly instantiated element; it is empty here so
	/// subclasses can override it.
	/// </summary>
	public virtual void InitializeGameObject(GameObject target) {
		
	}
	
	public virtual void Reset() {
		// Restarting the cursor makes the next Update refill the view from this y upward.
		mLastElementY = -400;
		bgArray.Clear();
	}
	
	public virtual void Update() {
		exSprite sprite = null;
		Vector2 scale;
		// spawn BG elements
		while (mLastElementY < Camera.main.transform.position.y + Config.screenHeight - transform.position.y) {
			// Subtracting the spawner's own y turns the camera bound into the local y used for
			// placement; with camera y 0, screenHeight 960 and spawner y 0, elements spawn until
			// the cursor reaches 960.
			Transform newElement = spritesPool.Spawn(Vector3.zero, Quaternion.identity).transform;
			newElement.parent = myTransform;
			newElement.localScale = Vector3.one;
			newElement.localPosition = new Vector3(spawnX * Config.screenWidth , mLastElementY, 0);
			sprite = newElement.GetComponent<exSprite>();
			scale = sprite.scale;
			scale.x = spriteScale;
			sprite.scale = scale;
			scale = sprite.scale;
			scale.y = spriteScale;
			sprite.scale = scale;
			if (flipX) {
				scale = sprite.scale;
				scale.x = -scale.x;
				sprite.scale = scale;
			}
			// With no names listed, the element keeps the sprite it already has.
			if (spriteNames.Length > 0)
				sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(spriteNames[Random.Range(0,spriteNames.Length)]), false);
			bgArray.Add(newElement);
											
			// Z is reassigned after every add, so the new top element gets the highest z.
			ArrangeBgObjects();
			mLastElementY += Random.Range(minOffset, maxOffset);
		}
		
		// Only the lowest element is checked, so at most one element is recycled or added below it
		// per frame.
		Transform element = bgArray[0];
		if (element) {
			sprite = element.GetComponent<exSprite>();
			// For example, with camera y 1000 and screenHeight 960, an element whose top edge (y
			// plus half its height) is under 520 counts as off-screen.
			if (element.position.y + sprite.height*0.5f < Camera.main.transform.position.y - Config.screenHeight*0.5f) {
				bgArray.RemoveAt(0);
				element.parent = null;
				spritesPool.Unspawn(element.gameObject);
			}
			else if(scrollDown) {
				// The element's top edge minus minOffset is still above the bottom of the view, so
				// space below it can show.
				if (element.position.y + sprite.height*0.5f - minOffset > Camera.main.transform.position.y - Config.screenHeight*0.5f) {
					Transform spawnElement = spritesPool.Spawn(Vector3.zero, Quaternion.identity).transform;
					spawnElement.parent = myTransform;
					spawnElement.localScale = Vector3.one;
					spawnElement.localPosition = element.localPosition - new Vector3(0,Random.Range(minOffset, maxOffset),0);
					sprite = spawnElement.GetComponent<exSprite>();
					scale = sprite.scale;
					scale.x = spriteScale;
					sprite.scale = scale;
					scale = sprite.scale;
					scale.y = spriteScale;
					sprite.scale = scale;
					if (spriteNames.Length > 0)
						sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(spriteNames[Random.Range(0,spriteNames.Length)]), false);
					// Inserting at index 0 keeps the lowest element at the front, where the next
					// frame's check looks.
					bgArray.Insert(0,spawnElement);
					ArrangeBgObjects();
				}
			}
		}
	}
	
	// set z position for all bg objects, low z for first 
	public virtual void ArrangeBgObjects() {
		// Z grows with the list index, so the lowest element gets z 0.
		int z = 0;
		foreach (Transform t in bgArray) {
			Vector3 position = t.localPosition;
			position.z = z++;
			t.localPosition = position;
		}
	}
}
