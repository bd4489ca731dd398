/*
 * Builds the skill list once at start: one UISkillCell for each skill in the UnActive group, bound
 * at creation, followed by a single return-to-Earth cell, all parented under the content
 * transform.
 */
using UnityEngine;
using System.Collections.Generic;
using Escape;

public class UISkillList : MonoBehaviour {

	public GameObject prefabCell;
    public GameObject prefabReturnEarth;
	public RectTransform transContent;

	// Use this for initialization
	void Start () {
		InitList();
	}
	
	void Update () {
	
	}
	
	private void InitList() {
        List<GOSkill> skills = Game.goSkillRunner.GetSkillsByGroup(GOSkill.Group.UnActive);
		foreach (var skill in skills) {
			AddCellBySkill(skill);
		}

        // return earth
        {
            // Added after the skill loop, so the return-to-Earth cell is last in the content's
            // child order.
            var goReturnEarth = GameObject.Instantiate(prefabReturnEarth) as GameObject;
            goReturnEarth.transform.SetParent(transContent);
            {
                var rect = goReturnEarth.GetComponent<RectTransform>();
                // SetParent without a second argument keeps world scale, so local scale is reset
                // to 1 to undo any canvas scaling.
                rect.localScale = Vector3.one;
            }
        }
	}
	
	private void AddCellBySkill(GOSkill skill) {
		var cell = GameObject.Instantiate(prefabCell) as GameObject;
		var cellScript = cell.GetComponent<UISkillCell>();
		// The cell is bound right after instantiation, before its Start runs, so its Start and
		// Update find the skill set.
		cellScript.BindData(skill);

        cell.transform.SetParent(transContent);
        var rect = cell.GetComponent<RectTransform>();
        rect.localScale = Vector3.one;
	}
}
