using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
[ExecuteInEditMode]
public class LRColorChanger : MonoBehaviour {

    public LineRenderer  renderer;

    public Color startColor=Color.blue;
    public Color endColor=Color.green;

	// Use this for initialization
	void Start () {
		// Because of ExecuteInEditMode, colours are also pushed in the editor each frame.
		renderer = GetComponent<LineRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
        renderer.startColor = startColor;
        renderer.endColor = endColor ;
	}
}
