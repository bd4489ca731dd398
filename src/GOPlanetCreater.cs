/*
 * Spawns the planet object for the ship's current target and sets its animation state. At start it
 * instantiates the planet data's prefab right away, but only when the ship is looping or
 * auto-passing. When the ship-enter-planet notification arrives, a coroutine loads the prefab from
 * Resources instead and chooses Enter or AutoPass. Endless targets get no planet on either path.
 * The listener is added in OnAwake and removed in OnDestroy.
 */
using System.Collections;
using BrideRia;
using UnityEngine;

public class GOPlanetCreater : BrideRia.MonoBehaviour
{
    public Transform transGOPlanet;

    public override void OnAwake()
    {
        base.OnAwake();
        // Removed again in OnDestroy, so a destroyed creator stops receiving the enter-planet
        // notification.
        NotificationCenter.AddEventListener (Ship.Notify_ShipEnterPlanet, this, OnNotifyShipEnterPlanet);
    }
    void OnDestroy()
    {
        NotificationCenter.RemoveEventListener (Ship.Notify_ShipEnterPlanet, this);
    }
    public override void OnStart()
    {
        base.OnStart();
        // Any other ship state spawns nothing here, so the planet appears only through the
        // notification handler.
        if (Escape.Game.ship.status == Ship.State.Looping) { // In LoopingState
            CreatePlanetWithState(PlanetAniState.Loop);
        } else if (Escape.Game.ship.status == Ship.State.AutoPassing) { // In AutoPassingState
            CreatePlanetWithState(PlanetAniState.AutoPass);
        }
    }


    /// <summary>
    /// Loads "GOPlanet_" plus the planet's prefab name, polling once per frame until done. If no
    /// GameObject comes back, it loads the generic "GOPlanet" prefab instead. This coroutine does
    /// not check IsEndless itself; OnNotifyShipEnterPlanet does that before starting it.
    /// </summary>
    IEnumerator AsyncCreatePlanetWithState(PlanetAniState state)
    {
        SDPlanet sdPlanet = Escape.Game.planetDataManager.GetPlanetByTarget(Escape.Game.ship.currentTarget);
        string filePath = string.Format("Prefabs/Planet/GOPlanet_{0}", sdPlanet.PrefabName);
        ResourceRequest request = Resources.LoadAsync(filePath);
        while (!request.isDone){
            yield return 0;
        }
        GameObject prefabPlanet = request.asset as GameObject;
        if (prefabPlanet == null)
        {
            request = Resources.LoadAsync("Prefabs/Planet/GOPlanet");
            while (!request.isDone){
                yield return 0;
            }
            prefabPlanet = request.asset as GameObject;
        }
        GameObject goPlanet = GameObject.Instantiate (prefabPlanet);
        RectTransform rectTrans = goPlanet.GetComponent<RectTransform> ();
        // Objects without a RectTransform are parented under transGOPlanet, and UI objects are
        // parented under this object's own transform.
        if (rectTrans == null) {
            goPlanet.transform.SetParent (transGOPlanet);
        } else {
            goPlanet.transform.SetParent (transform);
        }
        // Reparenting keeps world scale, so the local scale is reset to one afterwards.
        goPlanet.transform.localScale = Vector3.one;

        GOPlanet planet = goPlanet.GetComponent<GOPlanet> ();
        // The prefab root needs a GOPlanet component for the state change to apply.
        planet.ChangeState(state);
    }

    void CreatePlanetWithState(PlanetAniState state)
    {
        if (Escape.Game.ship.currentTarget.IsEndless) {
            return;
        }
        SDPlanet sdPlanet = Escape.Game.planetDataManager.GetPlanetByTarget(Escape.Game.ship.currentTarget);
        GameObject goPlanet = GameObject.Instantiate (sdPlanet.Prefab);
        RectTransform rectTrans = goPlanet.GetComponent<RectTransform> ();
        if (rectTrans == null) {
            goPlanet.transform.SetParent (transGOPlanet);
        } else {
            goPlanet.transform.SetParent (transform);
        }
        goPlanet.transform.localScale = Vector3.one;

        GOPlanet planet = goPlanet.GetComponent<GOPlanet> ();
        planet.ChangeState(state);
    }

    public void OnNotifyShipEnterPlanet (object obj)
    {
        if (Escape.Game.ship.currentTarget.IsEndless) {
            return;
        }
        SDPlanet sdPlanet = Escape.Game.planetDataManager.GetPlanetByTarget(Escape.Game.ship.currentTarget);
        // The result picks the animation: Enter when the planet still needs exploring, otherwise
        // AutoPass.
        bool needExplore = Escape.Game.planetSys.JudgeNeedExplore (sdPlanet);
        if (needExplore)
        {
            StartCoroutine(AsyncCreatePlanetWithState(PlanetAniState.Enter));
        }else{
            StartCoroutine(AsyncCreatePlanetWithState(PlanetAniState.AutoPass));
        }
    }
}
