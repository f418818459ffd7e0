/*
 * Gives a layer vertical parallax by setting its height each frame from the main camera's height.
 */
using UnityEngine;

[System.Serializable]
public class ScrollLayer : MonoBehaviour {
    public float scrollScale;

    public ScrollLayer() {
        scrollScale = 1.0f;
    }
    
    public virtual void Start() {
    }
    
    public virtual void Update() {
        // With scrollScale 0.25 and the camera at y 1000, the layer sits at 750.
        float layerY = Camera.main.transform.position.y * (1.0f - scrollScale);
        Vector3 layerPos = transform.position;
        layerPos.y = layerY;
        transform.position = layerPos;
    }
    
    public virtual void Main() {
    }
}
