using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marker component for prompt badge objects.
/// </summary>
public class UIPrompt : MonoBehaviour {
    
    // Use this for initialization
    void Start () {
        
    }
    
    // Update is called once per frame
    void Update () {
        
    }
}
