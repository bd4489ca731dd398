/*
 * Adds a prompt object under a UI parent and removes it later, keeping at most one prompt per
 * parent. _promptParents is shared by all three Add methods, so a parent with any prompt rejects
 * another until RemovePrompt runs. Every prompt is renamed to NAME_PROMPT, which is how
 * RemovePrompt finds it among the parent's direct children.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// prompt manager.
/// </summary>
public class UIPromptManager : BrideRia.MonoBehaviour {

    // prefab
    public GameObject promptPrefab;
    public GameObject prefabNewTabBar;
    public GameObject prefabNewCell;

    private const string TAG_PROMPT = "UIPrompt";
    private const string NAME_PROMPT = "UIPrompt";

    /// <summary>
    /// Parents that currently hold a prompt; PromptByPrefab adds entries and RemovePrompt removes
    /// them.
    /// </summary>
    private List<Transform> _promptParents = new List<Transform>();

    private GameObject PromptByPrefab(Transform parent, GameObject prefab)
    {
        GameObject prompt = Instantiate(prefab) as GameObject;
        prompt.name = NAME_PROMPT;
        prompt.SetActive(true);
        // SetParent keeps the world position here, so callers then reset anchoredPosition and
        // localScale.
        prompt.transform.SetParent(parent);
        _promptParents.Add(parent);
        return prompt;
    }

    public void AddNewOnTabBar(Transform parent){

        if (_promptParents.Contains(parent)){
            return;
        }

        GameObject promptObj = PromptByPrefab(parent,prefabNewTabBar);

        RectTransform rect = promptObj.GetComponent<RectTransform>();
        // Anchor and pivot are both at the top-right corner, so a zero anchoredPosition puts the
        // prompt flush in that corner.
        rect.anchorMin = new Vector2(1, 1);
        rect.anchorMax = new Vector2(1, 1);
        rect.pivot = new Vector2(1, 1);
        rect.anchoredPosition = Vector3.zero;
        rect.localScale = Vector3.one;

    }

    public void AddNewOnCell(Transform parent)
    {
        if (_promptParents.Contains(parent))
        {
            return;
        }

        GameObject promptObj = PromptByPrefab(parent, prefabNewCell);

        RectTransform rect = promptObj.GetComponent<RectTransform>();
        // Same as the tab bar case, but pinned to the top-left corner.
        rect.anchorMin = new Vector2(0, 1);
        rect.anchorMax = new Vector2(0, 1);
        rect.pivot = new Vector2(0, 1);
        rect.anchoredPosition = Vector3.zero;
        rect.localScale = Vector3.one;
    }

    public void AddPrompt(Transform parent,Position pos)
    {
        if (_promptParents.Contains(parent))
        {
            return;
        }

        GameObject promptObj = PromptByPrefab(parent, promptPrefab);

        RectTransform rect = promptObj.GetComponent<RectTransform>();
        // The anchor comes from the position, but the pivot stays centered, so the prompt's center
        // sits on that point.
        rect.anchorMin = AnchorByPos(pos);
        rect.anchorMax = AnchorByPos(pos);
        rect.pivot = new Vector2(0.5f, 0.5f);
        rect.anchoredPosition = Vector3.zero;
        rect.localScale = Vector3.one;
    }

    /// <summary>
    /// Removes the prompt by parent.
    /// </summary>
    /// <param name="parent">Parent.</param>
    public void RemovePrompt(Transform parent){

        if (!_promptParents.Contains(parent))
        {
            return;
        }

        // Find searches direct children by name; if the child is already gone, the parent is still
        // taken off the list.
        Transform promptTrans = parent.Find(NAME_PROMPT);
        if (promptTrans != null)
        {
            Destroy(promptTrans.gameObject);
        }

        if (_promptParents.Contains(parent)){
            _promptParents.Remove(parent);
        }
    }
        
    /// <summary>
    /// Anchors the by position.
    /// </summary>
    /// <returns>The by position.</returns>
    /// <param name="pos">Position.</param>
    private Vector2 AnchorByPos(Position pos)
    {
        // Center has no case, so it keeps (0,0), the bottom-left corner, like any unlisted value.
        Vector2 anchor = Vector2.zero;

        switch (pos)
        {
            case Position.Top:
                {
                    anchor = new Vector2(0.5f,1f);
                    break;
                }
            case Position.Bottom:
                {
                    anchor = new Vector2(0.5f,0);
                    break;
                }
            case Position.Left:
                {
                    anchor = new Vector2(0f,0.5f);
                    break;
                }
            case Position.Right:
                {
                    anchor = new Vector2(1f, 0.5f);
                    break;
                }
            case Position.LeftTop:
                {
                    anchor = new Vector2(0, 1);
                    break;
                }
            case Position.LeftBottom:
                {
                    anchor = new Vector2(0,0);
                    break;
                }
            case Position.RightTop:
                {
                    // RightTop sits slightly inside the corner at (0.9, 0.9), unlike the other
                    // corners.
                    anchor = new Vector2(0.9f, 0.9f);
                    break;
                }
            case Position.RightBottom:
                {
                    anchor = new Vector2(1, 0);
                    break;
                }
            default:
                break;
        }


        return anchor;
    }


    //提示出现在哪个位置
    public enum Position
    {
        /// <summary>
        /// Each value maps to a normalized anchor in AnchorByPos, where (0,0) is bottom-left and
        /// (1,1) is top-right.
        /// </summary>
        Top,
        Bottom,
        Left,
        Right,
        Center,
        LeftTop,
        LeftBottom,
        RightTop,
        RightBottom
    }
}
