/*
 * One active-skill button: once a skill is assigned through the skill property it shows the
 * skill's icon and level, and every frame its state. Casting or pausing shows remaining duration
 * and disables the button; cooling shows a cooldown fill and time but stays clickable so a tap
 * offers the clear-cooldown dialog; ready fills the cooldown image fully. From awake until
 * destroyed it listens for level changes posted by skill cells and updates its level text only for
 * its own skill.
 */
using UnityEngine;
using UnityEngine.UI;
using BrideRia;
using Escape;
using Game = Escape.Game;

public class UISkillButton : BrideRia.MonoBehaviour {

	private GOSkill _skill;

	public Button btn;
	public Image imgIcon;
	public Image imgCD;
	public Image imgDuration;
	public Text textTime;

	public GameObject goMask;
	
	public GameObject goLevelBG;
	public Text textLevel;

    public GameObject prefabClearSkillCD;

	public GOSkill skill {
		get {
			return _skill;
		}
		// Setting the skill refreshes icon, level and status at once; Update reads skill every
		// frame, so this setter has to run before the first Update.
		set {
			_skill = value;
            SetupBaseInfo();
            RefreshStatus();
		}
	}
	
	public override void OnAwake() {
		base.OnAwake();
        NotificationCenter.AddEventListener(UISkillCell.Notify_SkillLevelChanged, this, OnNotifySkillLevelChanged);
	}

    void OnDestroy() {
        NotificationCenter.RemoveEventListener(UISkillCell.Notify_SkillLevelChanged, this);
    }

    public override void OnStart() {
        base.OnStart();

        // The skill bar may start after this button; its skill setter then sets up the same info.
        if (_skill != null) {
            SetupBaseInfo();
        }
    }
	
	public void Update() {
        RefreshStatus();
	}

    public void RefreshStatus() {
        goMask.SetActive(skill.state == GOSkill.State.Cooling);
        goLevelBG.SetActive(skill.state == GOSkill.State.Ready);

        switch (skill.state) {
        case GOSkill.State.Casting:
        case GOSkill.State.Pausing:
            btn.interactable = false;
            imgCD.gameObject.SetActive(false);
            imgDuration.gameObject.SetActive(true);
            textTime.gameObject.SetActive(true);

            var durationTime = skill.RemaindDuration();
            // The fill is remaining over total duration, so it empties as the skill runs: 3 s left
            // of 10 gives 0.3.
            imgDuration.fillAmount = (float)(durationTime / skill.Duration);
            textTime.text = Util.FormatTime(durationTime);
            break;

        case GOSkill.State.Cooling:
            btn.interactable = true;
            imgCD.gameObject.SetActive(true);
            imgDuration.gameObject.SetActive(false);
            textTime.gameObject.SetActive(true);

            var cdTime = skill.readyUnityTime - Time.time;
            // The fill grows as the cooldown ends: 15 s left of a 60 s CD gives 1 - 0.25 = 0.75.
            imgCD.fillAmount = 1.0f - (float)(cdTime / skill.CD);
            textTime.text = Util.FormatTime(cdTime);
            break;

        case GOSkill.State.Ready:
            btn.interactable = true;
            imgCD.gameObject.SetActive(true);
            imgDuration.gameObject.SetActive(false);
            textTime.gameObject.SetActive(false);
            
            imgCD.fillAmount = 1.0f;
            break;
        }
    }
	
	private void SetupBaseInfo() {
		imgIcon.sprite = SpriteByName(_skill.sdSkill.image);
		textLevel.text = _skill.mdSkill.level.ToString();
	}
	
	private Sprite SpriteByName(string name) {
		const string PRELOAD_NAME = "Sprites/Skill/skill_btn_default";
		// The sprite comes from a prefab in Resources named after the skill's image; if that
		// prefab is missing the default one is loaded, and its SpriteRenderer's sprite is
		// returned.
		var path = string.Format("Sprites/Skill/skill_btn_{0}", name);
		
		var file = Resources.Load(path) as GameObject;
		if (file==null) {
			file = Resources.Load(PRELOAD_NAME) as GameObject;
		}
		
		return file.GetComponent<SpriteRenderer>().sprite;
	}
	
	public void OnBtnClick() {
	    // A ready skill starts only while the ship's status is Straight; taps in other states do
	    // nothing unless the skill is cooling.
	    if (skill.state == GOSkill.State.Ready && Game.ship.status == Ship.State.Straight) {
            skill.BeginSkill();
            Game.statistic.SkillUsed(skill.mdSkill.id);
	    }else if (skill.state == GOSkill.State.Cooling) {
	        // A tap while cooling opens the clear-cooldown dialog bound to the SK_CLEARCD skill
	        // instead of casting.
	        var dlgClearSkillCD = UI.ShowDialog(prefabClearSkillCD) as DlgClearSkillCD;
	        dlgClearSkillCD.BindData(Game.goSkillRunner.GetSkillByKey("SK_CLEARCD"));

	    }
	}

    public void OnNotifySkillLevelChanged(object obj) {
        // The notification object is the upgraded skill's data; other skills' ids are ignored.
        if ((obj as MDSkillBase).id != skill.mdSkill.id) {
            return;
        }
        textLevel.text = skill.mdSkill.level.ToString();
    }
}
