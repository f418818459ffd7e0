using UnityEngine;
 
[System.Serializable]
public class GUIMgr : MonoBehaviour {
	
	/// hit info for hits with gui on mouse down
	public RaycastHit mHitInfo;
	public bool mIsHittedGUI = false;
	
	// singleton instance
	[System.NonSerialized]
	public static GUIMgr instance;
	

    public virtual void Awake ()
    {
        instance = this;
    }
	
	/// check mouse down for hit on GUI -> after it skip touch tap to not jump -> special layer in gui for hit
	public virtual void CheckIsGUI() {
		// The flag is reset on every call, so it holds only for the frame of the press.
		mIsHittedGUI = false;
		if (Input.GetMouseButtonDown(0)) {
		    // Only colliders on layer 13 count as GUI.
		    int layerMask = 1 << 13;
		    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out mHitInfo, Mathf.Infinity, layerMask)) {
	        	Debug.LogWarning("HIT");
	        	mIsHittedGUI = true;
        	}
		}
	} 
}
