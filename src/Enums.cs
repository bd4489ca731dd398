// The game's own enums. Member names are used as they are: as animator state names, L10N keys,
// log values and server codes.

public enum LogSource { ACH, AD, DEBUG, DR, IAP, MKT, OW, PL, SKL, SO, TASK }

public enum LogAction { AD, AHC, ALN, BLD, CHC, GHC, IAP, OPN, OW, PLT, PLY, PRT, RSC, SKL, TSK, UPE, UPS }

public enum ResourceType { HC, SC }

/// <summary>
/// Player.tutStep holds these values; TUT_FINISH is "no step" (no tutorial dialog showing).
/// </summary>
public enum TutStep
{
	TUT_FINISH = 0,
	TUT_LAUNCH = 1,
	TUT_TAPTAP,
	TUT_FIRST_UPGRADE,
	TUT_FIRST_ENGINE,
	TUT_FIRST_ASTEROID = 5,
	TUT_FIRST_BLACKHOLE = 6,
	TUT_FIRST_BUILDING,
	TUT_FIRST_RESEARCH,
	TUT_FIRST_PRESTIGE,
	TUT_COMPLETE = 10,
}

public enum TutArrowDirection { Up, Down, Left, Right }

public enum AniUIHC { In, Out, MoveIn, MoveOut }

public enum UIAniState { NormalShow, NormalHide, MoveIn, MoveOut, MovePermanent }

public enum AniShipLaunchState { BeforeLaunch, Launching0, StaticSpeed }

public enum ShipAniState { Static, EngineInstallComplete, EngineStart, Running, HighSpeed, TimeShift, Jump, EnterPlanet, AfterEnterPlanet, LeavePlanet }

public enum PlanetAniState { Init, Enter, Loop, Leave, AutoPass }

public enum ExploreAniState { Begin, FinishLiveable, FinishUnliveable }

public enum CameraAniState { StaticMiddle, StaticTop, MoveMiddle, MoveTop }

public enum LootType { SC, HC, Alien }

/// <summary>
/// 0 (the default) shows the object on every platform.
/// </summary>
public enum SupportPlatform { iOSOnly = 1 }

/// <summary>
/// TOTAL is the server's leaderboard short code; the weekly boards go through server events.
/// WEEKLY is the same board as THIS_WEEK.
/// </summary>
public enum Leaderboard { TOTAL, THIS_WEEK, LAST_WEEK, WEEKLY = THIS_WEEK }

/// <summary>
/// Bits of skills.csv's `group` column. A skill may carry several bits.
/// </summary>
public static class MDSkill
{
	[System.Flags]
	public enum SkillGroup
	{
		Reusable = 1,   // cast from the skill bar, then cools down (ClearCD and CD research apply)
		Consumable = 2, // listed in the skill tab, unlocked and upgraded there
		Global = 4,     // keeps running through planet animations
		Crazy = 8,      // bought with HC in the shop; keeps its timer across a return to Earth
	}
}

/// <summary>
/// The ship on its pad, built but not launched yet, earns no offline income.
/// </summary>
public static class ShipStatus
{
	public const Ship.State CONSTRUCT_BY_SC = Ship.State.Setup;
}
