using UnityEngine;

/// <summary>
/// This is an empty scene behaviour that has no logic yet.
/// </summary>
public class TestBGScene : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
