/*
 * A test scene for creating and clearing batches of UI cells under a content transform, with
 * helpers to capture and save the screen. Cells made from a prefab or a scene object are tracked
 * in the cells list so they can all be destroyed together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class TestScene : MonoBehaviour {
	public Text text;
    public Image img;
    public GameObject screenshotPrefab;
    public Transform transContent;
    public GameObject preafab;
    public GameObject gameobject;
    public List<GameObject> cells = new List<GameObject>();

    public void Start()
    {
    }

    public void OnBtnClick(bool isHC = true)
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// 创建截图Texture2D
    /// </summary>
    private Texture2D TakeScreenShot()
    {
        // Captures the full screen into an RGB24 texture without mipmaps. ReadPixels copies from
        // the active render target, and Apply uploads the pixels.
        var texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();

        return texture;
    }

    /// <summary>
    /// 存储到本地
    /// </summary>
    /// <param name="texture"></param>
    private void SaveToLocal(Texture2D texture)
    {
        // The file name has a timestamp down to the second, so two saves in the same second write
        // to the same path.
        string imageName = string.Format("{0}/screenshort_{1}.png", Application.persistentDataPath, DateTime.Now.ToString("yyyyMMddHHmmss"));
        var bytes = texture.EncodeToPNG();
        File.WriteAllBytes(imageName, bytes);
    }


    // redraw test
    public void OnBtnCreateFromPrefab()
    {
        // Creates cells indexed 0 to 19, labelled "Cell 0" to "Cell 19".
        for (int i = 0; i < 20; i++)
        {
            CreateCell(preafab, i);
        }

    }

    public void OnBtnCreateFromGameObject()
    {
        for (int i = 0; i < 20; i++)
        {
            CreateCell(gameobject, i);
        }
    }

    public void OnBtnClearAllCell()
    {
        foreach(var go in cells)
        {
            // Destroys immediately instead of at end of frame, then empties the list so no
            // destroyed references remain.
            GameObject.DestroyImmediate(go);
        }
        cells.Clear();
    }

    private void CreateCell(GameObject prefab, int index)
    {
        // The source object must have a Text and a RectTransform, or the lookups below return
        // null.
        var gocell = GameObject.Instantiate(prefab) as GameObject;

        var txtIndex = gocell.GetComponent<Text>();
        txtIndex.text = "Cell " + index;

        gocell.transform.SetParent(transContent);
        var cellTransform = gocell.GetComponent<RectTransform>();
        // Scale is reset after parenting because SetParent keeps world scale by default, which can
        // change local scale.
        cellTransform.localScale = Vector3.one;
        gocell.SetActive(true);
        cells.Add(gocell);
    }

}
