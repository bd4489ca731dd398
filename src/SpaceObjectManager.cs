/*
 * Spawns tappable space objects of five kinds (BLACKHOLE, SC, HC, VIDEO, TIPS) on jittered timers
 * and forwards taps to them. Each SpaceObjectInfo pairs a static data model, found by the enum
 * name, with a template prefab and its next spawn time. Planet animation notifications pause and
 * resume spawning. Speed boost and time shift skills shorten spawn intervals through the shared
 * static ModifySpeed, and the black hole skill blocks taps.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BrideRia;

public class SpaceObjectManager : BrideRia.MonoBehaviour
{
	public class SpaceObjectInfo
	{
		public enum Type
		{
			SC,
			HC,
			VIDEO,
			BLACKHOLE,
			TIPS
		}

		public SpaceObjectInfo.Type type;

		public SDSpaceObject model;

		public float nextTime;

		public GameObject prefab;

		public float interval
		{
			get
			{
				return this.model.interval;
			}
		}

		public float duration
		{
			get
			{
				return this.model.duration;
			}
		}

		public SpaceObjectInfo(SpaceObjectManager.SpaceObjectInfo.Type type)
		{
			this.model = Escape.Game.spaceObjDataManager.GetSpaceObjectByClass(Enum.GetName(typeof(SpaceObjectManager.SpaceObjectInfo.Type), type));
			this.type = type;
		}
	}

	public GameObject blackHole;

	public GameObject softCurrency;

	public GameObject hardCurrency;

	public GameObject videoAD;

	public GameObject tips;

	/// <summary>
	/// This is the divisor for spawn intervals in Update. It is built from a base of 1 with
	/// Multiply as its combining function, and skills add and remove modifiers by key.
	/// </summary>
	public static Modifiable<int> ModifySpeed = new Modifiable<int>(1, new Func<int, int, int>(SpaceObjectManager.Multiply));

	private List<SpaceObjectManager.SpaceObjectInfo> _infos = new List<SpaceObjectManager.SpaceObjectInfo>();

	private bool _showObjects = true;

	private bool _canHandleTap = true;

	private bool GenerateObjects
	{
		get
		{
			// Spawning also needs the ship's current target to have an id above 1 or to be
			// endless.
			return this._showObjects && (Escape.Game.ship.currentTarget.id > 1 || Escape.Game.ship.currentTarget.IsEndless);
		}
	}

	public override void OnAwake()
	{
		base.OnAwake();
		NotificationCenter.AddEventListener(GOPlanet.Notify_PlanetAniEnterStart, this, new Action<object>(this.OnNotifyPlanetAniEnterStart));
		NotificationCenter.AddEventListener(GOPlanet.Notify_PlanetAniLeaveFinish, this, new Action<object>(this.OnNotifyPlanetAniLeaveFinish));
		NotificationCenter.AddEventListener(GOPlanet.Notify_PlanetAniAutoPassFinish, this, new Action<object>(this.OnNotifyPlanetAniAutoPassFinish));
		NotificationCenter.AddEventListener(GOSkillSpeedBoost.Notify_BeginSpeedBoost, this, new Action<object>(this.OnNotifySkillSpeedBoostBegin));
		NotificationCenter.AddEventListener(GOSkillSpeedBoost.Notify_FinishSpeedBoost, this, new Action<object>(this.OnNotifySkillSpeedBoostFinish));
		NotificationCenter.AddEventListener(GOSkillTimeShift.Notify_SkillTimeShiftBegin, this, new Action<object>(this.OnNotifySkillTimeShiftBegin));
		NotificationCenter.AddEventListener(GOSkillTimeShift.Notify_SkillTimeShiftFinish, this, new Action<object>(this.OnNotifySkillTimeShiftFinish));
		NotificationCenter.AddEventListener(GOSkillBlackHole.Notify_SkillBlackHoleBegin, this, new Action<object>(this.OnNotifySkillBlackHoleBegin));
		NotificationCenter.AddEventListener(GOSkillBlackHole.Notify_SkillBlackHoleFinish, this, new Action<object>(this.OnNotifySkillBlackHoleFinish));
	}

	private void OnDestroy()
	{
		NotificationCenter.RemoveEventListener(GOPlanet.Notify_PlanetAniEnterStart, this);
		NotificationCenter.RemoveEventListener(GOPlanet.Notify_PlanetAniLeaveFinish, this);
		NotificationCenter.RemoveEventListener(GOPlanet.Notify_PlanetAniAutoPassFinish, this);
		NotificationCenter.RemoveEventListener(GOSkillSpeedBoost.Notify_BeginSpeedBoost, this);
		NotificationCenter.RemoveEventListener(GOSkillSpeedBoost.Notify_FinishSpeedBoost, this);
		NotificationCenter.RemoveEventListener(GOSkillTimeShift.Notify_SkillTimeShiftBegin, this);
		NotificationCenter.RemoveEventListener(GOSkillTimeShift.Notify_SkillTimeShiftFinish, this);
		NotificationCenter.RemoveEventListener(GOSkillBlackHole.Notify_SkillBlackHoleBegin, this);
		NotificationCenter.RemoveEventListener(GOSkillBlackHole.Notify_SkillBlackHoleFinish, this);
	}

	public override void OnStart()
	{
		base.OnStart();
		SpaceObjectManager.SpaceObjectInfo spaceObjectInfo = new SpaceObjectManager.SpaceObjectInfo(SpaceObjectManager.SpaceObjectInfo.Type.BLACKHOLE);
		spaceObjectInfo.prefab = this.blackHole;
		this._infos.Add(spaceObjectInfo);
		spaceObjectInfo = new SpaceObjectManager.SpaceObjectInfo(SpaceObjectManager.SpaceObjectInfo.Type.SC);
		spaceObjectInfo.prefab = this.softCurrency;
		this._infos.Add(spaceObjectInfo);
		spaceObjectInfo = new SpaceObjectManager.SpaceObjectInfo(SpaceObjectManager.SpaceObjectInfo.Type.HC);
		spaceObjectInfo.prefab = this.hardCurrency;
		this._infos.Add(spaceObjectInfo);
		spaceObjectInfo = new SpaceObjectManager.SpaceObjectInfo(SpaceObjectManager.SpaceObjectInfo.Type.VIDEO);
		spaceObjectInfo.prefab = this.videoAD;
		this._infos.Add(spaceObjectInfo);
		spaceObjectInfo = new SpaceObjectManager.SpaceObjectInfo(SpaceObjectManager.SpaceObjectInfo.Type.TIPS);
		spaceObjectInfo.prefab = this.tips;
		this._infos.Add(spaceObjectInfo);
		foreach (SpaceObjectManager.SpaceObjectInfo info in this._infos)
		{
			// The inspector prefabs act as hidden templates; only the clones made in
			// createSpaceObject are shown.
			info.prefab.SetActive(false);
			// First spawns come after 90 to 110 percent of the interval and ignore ModifySpeed, so
			// an interval of 30 s gives 27 to 33 s.
			info.nextTime = Time.time + info.interval * UnityEngine.Random.Range(0.9f, 1.1f);
		}
		this._showObjects = (Escape.Game.ship.status == Ship.State.Straight);
		this._canHandleTap = true;
	}

	public void Update()
	{
		if (!this.GenerateObjects)
		{
			return;
		}
		foreach (SpaceObjectManager.SpaceObjectInfo info in this._infos)
		{
			// At most one object per kind spawns per frame. An overdue kind spawns once and is
			// rescheduled from now.
			if (Time.time > info.nextTime)
			{
				// With an interval of 30 s, jitter 1.0 and ModifySpeed 3, the next spawn comes 10
				// s later.
				info.nextTime = Time.time + info.interval * UnityEngine.Random.Range(0.9f, 1.1f) / (float)SpaceObjectManager.ModifySpeed.ModifiedValue;
				this.createSpaceObject(info);
			}
		}
	}

	public bool HandleTap(BrideRia.LeanFinger finger)
	{
		if (!this._canHandleTap)
		{
			return false;
		}
		RaycastHit hit;
		if (Physics.Raycast(finger.GetRay(null), out hit))
		{
			GOSpaceObject spaceObject = hit.transform.GetComponent<GOSpaceObject>();
			// Only the first collider hit is tested. A true result tells the caller that a space
			// object used the tap.
			if (spaceObject)
			{
				spaceObject.OnTap();
				return true;
			}
		}
		return false;
	}

	public void createSpaceObject(SpaceObjectManager.SpaceObjectInfo info)
	{
		if (info.type == SpaceObjectManager.SpaceObjectInfo.Type.VIDEO && !BrideRia.Game.adManager.CanShowVideo())
		{
			// The timer was already advanced in Update, so a skipped video waits a full interval
			// before the next try.
			return;
		}
		GameObject clone = UnityEngine.Object.Instantiate<GameObject>(info.prefab);
		clone.transform.SetParent(base.transform);
		GOSpaceObject spaceObject = clone.GetComponent<GOSpaceObject>();
		spaceObject.soInfo = info;
		// The clone comes from an inactive template, so it stays inactive until soInfo is set. Its
		// Unity Awake and OnEnable therefore already see the info.
		clone.SetActive(true);
	}

	public void OnNotifyPlanetAniEnterStart(object obj)
	{
		this._showObjects = false;
	}

	public void OnNotifyPlanetAniLeaveFinish(object obj)
	{
		this._showObjects = true;
		foreach (SpaceObjectManager.SpaceObjectInfo info in this._infos)
		{
			if (Time.time > info.nextTime)
			{
				// Kinds that fell due while spawning was paused are pushed to the model's offset
				// from now, so they don't all spawn at once.
				info.nextTime = Time.time + (float)info.model.offset;
			}
		}
	}

	public void OnNotifyPlanetAniAutoPassFinish(object obj)
	{
		this._showObjects = true;
	}

	public void OnNotifySkillSpeedBoostBegin(object obj)
	{
		GOSkillSpeedBoost skill = obj as GOSkillSpeedBoost;
		// Only skills with bit 1 of skillGroup change spawn speed. The finish handler checks the
		// same bit, so the SpeedBoost modifier is removed only by a skill that could have set it.
		if ((skill.sdSkill.skillGroup & 1) != 0)
		{
			SpaceObjectManager.ModifySpeed.SetModifier("SpeedBoost", 3);
		}
	}

	public void OnNotifySkillSpeedBoostFinish(object obj)
	{
		GOSkillSpeedBoost skill = obj as GOSkillSpeedBoost;
		if ((skill.sdSkill.skillGroup & 1) != 0)
		{
			SpaceObjectManager.ModifySpeed.RemoveModifier("SpeedBoost");
		}
	}

	public void OnNotifySkillTimeShiftBegin(object obj)
	{
		if (!this._showObjects)
		{
			this._showObjects = (Escape.Game.ship.status == Ship.State.Straight);
		}
		// The TimeShift modifier is applied 0.2 s later through Invoke by method name, so renaming
		// TimeShiftBegin breaks it without a compile error.
		base.Invoke("TimeShiftBegin", 0.2f);
	}

	public void OnNotifySkillTimeShiftFinish(object obj)
	{
		SpaceObjectManager.ModifySpeed.RemoveModifier("TimeShift");
	}

	public void OnNotifySkillBlackHoleBegin(object obj)
	{
		this._canHandleTap = false;
	}

	public void OnNotifySkillBlackHoleFinish(object obj)
	{
		this._canHandleTap = true;
	}

	private void TimeShiftBegin()
	{
		SpaceObjectManager.ModifySpeed.SetModifier("TimeShift", 30);
	}

	private static int Multiply(int a, int b)
	{
		return a * b;
	}
}
