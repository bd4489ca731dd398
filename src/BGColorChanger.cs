/*
 * Cycles the main camera's background through the Colors array, blending each entry into the next
 * over Interval seconds and wrapping back to the first entry after the last.
 */
using UnityEngine;

public class BGColorChanger : MonoBehaviour
{

	public float Interval = 2f;
    public Color[] Colors=new Color[8];
	private float mTime;
	private Camera mainCamera;

    // Use this for initialization
    void Start()
    {
        mainCamera = Camera.main;
    }

    // Update is called once per frame
    private int _index;
    void Update()
    {
        // Seconds since the current step began; with Interval 2, c = 1 gives a half blend, and a
        // step resets it to 0.
        float c = Time.time - mTime;

        if (c >= Interval)
        {
            mTime = Time.time;

            _index = (_index + 1) % Colors.Length;
            c = 0;
            Debug.Log("New ---------------------------------");
        }
        
        Debug.LogFormat(">>>per: {0:.00}", c / Interval);
        mainCamera.backgroundColor = Color.Lerp(Colors[_index], Colors[(_index + 1) % Colors.Length], c / Interval);
    }

    // 改变背景色
    private void ChangeBGColor()
    {
        mainCamera.backgroundColor = Colors[Random.Range(0, Colors.Length - 1)];
    }
}
