/*
 * Treats a group of child platforms as one piece: on load it gathers its direct children and
 * measures the vertical span of their Platform tops relative to the group. A caller reads that
 * span through GetObjectHeight and GetMinObjectOffset, and registers the platforms through
 * SetupPlatforms, which relies on the list Awake builds. Each frame the group removes itself once
 * it has fallen far enough below the camera.
 */
using System.Collections;
using UnityEngine;
using BooRuntimeServices = global::Boo.Lang.Runtime.RuntimeServices;

[System.Serializable]
public class PredefPlatforms : MonoBehaviour {
    
    /// <summary>
    /// Direct child transforms gathered in Awake, including children without a Platform component;
    /// the later loops skip those.
    /// </summary>
    private UnityScript.Lang.Array pPlatforms;
    
    private float mMaxHeight;
    
    private float mMinHeight;
    
    private float mObjectHeight;
    
    private Transform myTransform;

    public PredefPlatforms() {
    }
    
    /// Awake is called when the script instance is being loaded.
    public virtual void Awake() {
        myTransform = transform;
        pPlatforms = new UnityScript.Lang.Array();
        IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(myTransform);
        while (enumerator.MoveNext()) {
            object child = enumerator.Current;
            if (!(child is Transform)) child = BooRuntimeServices.Coerce(child, typeof(Transform));
            Transform transformChild = (Transform)child;
            pPlatforms.Add(transformChild);
            UnityScript.Lang.UnityRuntimeServices.Update(enumerator, transformChild);
        }
        
        // Both bounds start at zero, so the measured range always includes the group's own origin.
        // Tops at 100 and 300 give min 0, max 300 and height 300, while a top at -50 lowers min to
        // -50.
        float platformsHeightMax = 0;
        float platformsHeightMin = 0;
        float platformsHeight = myTransform.position.y;
        Transform childTransform = null;
        Platform platform = null;
        for (int i = 0; i < pPlatforms.length; i++) {
            object item = pPlatforms[i];
            if (!(item is Transform)) item = BooRuntimeServices.Coerce(item, typeof(Transform));
            childTransform = (Transform)item;
            platform = childTransform.GetComponent<Platform>();
            if (!platform) {
                continue;
            }
            
            float objHeight = platform.mHeight;
            // A child's top is its local y plus its Platform height, so the bounds are offsets
            // from the group's position rather than world heights.
            platformsHeight = childTransform.transform.localPosition.y + objHeight;
            if (platformsHeightMax < platformsHeight)
                platformsHeightMax = platformsHeight;
            else if (platformsHeightMin > platformsHeight)
                platformsHeightMin = platformsHeight;
        }
        
        mMinHeight = platformsHeightMin;
        mMaxHeight = platformsHeightMax;
        mObjectHeight = mMaxHeight - mMinHeight;
    }

    public virtual void Update() {
        // Destroys the group once its highest top is more than 20 units below the camera's
        // bottom edge.
        if (myTransform.position.y + mMaxHeight + 20f < Camera.main.transform.position.y - Config.screenHeight * 0.5f)
            Object.Destroy(gameObject);
    }

    public virtual float GetObjectHeight() {
        return mObjectHeight;
    }

    public virtual float GetMinObjectOffset() {
        return mMinHeight;
    }

    public virtual void SetupPlatforms(ArrayList list) {
        for (int i = 0; i < pPlatforms.length; i++) {
            object item = pPlatforms[i];
            if (!(item is Transform)) item = global::Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(Transform));
            Transform childTransform = (Transform)item;
            Platform platform = childTransform.GetComponent<Platform>();
            if (!platform) {
                continue;
            }
            
            // Every Platform child is appended to the caller's list, and a non-zero
            // mCollisionAngle is applied to it as a rotation.
            list.Add(platform);
            if (platform.mCollisionAngle != 0)
                platform.setRotatedWithAngle(platform.mCollisionAngle);
        }
    }
    
    public virtual void Main() {
    }
}
