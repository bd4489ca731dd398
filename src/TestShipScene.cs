/*
 * Debug scene with buttons that play ship engine, launch and planet animations directly. The
 * engine buttons use the selected dropdown entry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TestShipScene : MonoBehaviour {

    public GOShip ship;
    public GOShipLaunch shipLaunch;
    public Dropdown dropdown;

    public GOPlanet planet;

	/// <summary>
	/// Starts from a ship with no engines, so install and upgrade animations begin from a bare
	/// ship.
	/// </summary>
	void Start ()
    {
        // Debug
        ship.DebugRemoveAllEngines();
	}

    public void OnBtnRemoveAllEngine()
    {
        ship.DebugRemoveAllEngines();
    }

    public void OnBtnInstallNewEngine()
    {
        // Dropdown index 0 maps to engine 1, so the engine numbers are one-based.
        ship.AniEngineInstall(dropdown.value + 1);
    }

    public void OnBtnSUpgradeEngine()
    {
        ship.AniEngineSmallUpgrade(dropdown.value + 1);
    }

    public void OnBtnBUpgradeEngine()
    {
        ship.AniEngineBigUpgrade(dropdown.value + 1);
    }

    public void OnBtnPrepareLaunch()
    {
        ship.AniLaunch(AniShipLaunchState.BeforeLaunch);
        shipLaunch.AniLaunch(AniShipLaunchState.BeforeLaunch);
    }

    public void OnBtnLaunch()
    {
        ship.AniLaunch(AniShipLaunchState.Launching0);
        shipLaunch.AniLaunch(AniShipLaunchState.Launching0);
    }

    public void OnButtonPlanetArriving()
    {
        planet.ChangeState(PlanetAniState.Enter);
        // Calls the ship's planet handler directly with null, alongside the planet's own state
        // change.
        ship.OnNotifyPlanetAniEnterStart(null);
    }

    public void OnButtonPlanetLeaving()
    {
        planet.ChangeState(PlanetAniState.Leave);
        ship.OnNotifyPlanetAniLeaveStart(null);
    }

    public void OnButtonAutoPass()
    {
        planet.ChangeState(PlanetAniState.AutoPass);
    }

    public void OnButtonBack()
    {
        SceneManager.LoadScene (typeof(PlayScene).Name);
    }
}
