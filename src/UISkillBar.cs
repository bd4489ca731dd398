/*
 * Binds the active-group skills to the bar's buttons by position at start, then each frame shows
 * only buttons whose skill has a level above 0, and shows the gold finger object when that skill
 * can be used.
 */
using UnityEngine;
using System.Collections.Generic;
using Escape;

public class UISkillBar : BrideRia.MonoBehaviour {

    public GameObject goSkillGoldFinger;

	public List<UISkillButton> skillBtns = new List<UISkillButton>();

	private List<GOSkill> goSkills = new List<GOSkill>();
		
	public override void OnAwake() {
		base.OnAwake();
	}

    public override void OnStart() {
        base.OnStart();
	    goSkills = Game.goSkillRunner.GetSkillsByGroup(GOSkill.Group.Active);

		for (int i=0; i<skillBtns.Count; ++i) {
			// Button i gets skill i, so the list must hold at least as many skills as there are
			// buttons; extra skills get no button.
			skillBtns[i].skill = goSkills[i];
		}
	}
	
	public void Update () {
		for (int i=0; i<skillBtns.Count; i++) {
			skillBtns[i].gameObject.SetActive(goSkills[i].mdSkill.level>0);
		}

        goSkillGoldFinger.SetActive(Game.goSkillRunner.SkillGoldFinger.CanUsed);
	}
}
