/*
 * Spawns visual effects in response to skill notifications. Gold storm begin starts spawning its
 * prefab at random spots at the skill's rate, and the finish notification stops it. Time shift and
 * HC-to-SC each place one effect at the ship's position. Every effect takes this transform's z and
 * becomes its child. Listeners are added in OnAwake and removed in OnDestroy.
 */
using System;
using UnityEngine;
using BrideRia;

public class GOSkillEffect : BrideRia.MonoBehaviour
{    
    public GameObject prefabGoldStorm;
    public GameObject prefabTimeShift;
    public GameObject prefabHCToSC;

    public override void OnAwake ()
    {
        base.OnAwake ();
        NotificationCenter.AddEventListener (GOSkillGoldStorm.Notify_SkillGoldStormBegin, this, OnNotifySkillGoldStormBegin);
        NotificationCenter.AddEventListener (GOSkillGoldStorm.Notify_SkillGoldStormFinish, this, OnNotifySkillGoldStormFinish);
        NotificationCenter.AddEventListener (GOSkillHC2SC.Notify_GOSkillHC2SCBegin, this, OnNotifySkillHC2SCBegin);
        NotificationCenter.AddEventListener (GOSkillTimeShift.Notify_SkillTimeShiftBegin, this, OnNotifySkillTimeShiftBegin);
        NotificationCenter.AddEventListener (GOSkillTimeShift.Notify_SkillTimeShiftFinish, this, OnNotifySkillTimeShiftFinish);
    }

    void OnDestroy () {
        NotificationCenter.RemoveEventListener (GOSkillGoldStorm.Notify_SkillGoldStormBegin, this);
        NotificationCenter.RemoveEventListener (GOSkillGoldStorm.Notify_SkillGoldStormFinish, this);
        NotificationCenter.RemoveEventListener (GOSkillHC2SC.Notify_GOSkillHC2SCBegin, this);
        NotificationCenter.RemoveEventListener (GOSkillTimeShift.Notify_SkillTimeShiftBegin, this);
        NotificationCenter.RemoveEventListener (GOSkillTimeShift.Notify_SkillTimeShiftFinish, this);
    }

    public override void OnStart ()
    {
        base.OnStart ();
    }

    public void AddSkillGoldStormEffect () {
        // Random spot within ±3.75 on x and ±3 on y in world space.
        float x = UnityEngine.Random.Range (-3.75f, 3.75f);
        float y = UnityEngine.Random.Range (-3f, 3f);
        Vector3 newPos = new Vector3 (x, y, transform.position.z);
        GameObject goldStorm = GameObject.Instantiate (prefabGoldStorm);
        goldStorm.transform.position = newPos;
        // Parenting after placement keeps the world position just set.
        goldStorm.transform.SetParent (transform);        
    }

    public void AddSkillTimeShiftEffect () {
        GameObject timeShift = GameObject.Instantiate (prefabTimeShift);
        Vector3 newPos = new Vector3 (GOShip.instance.transform.position.x, GOShip.instance.transform.position.y, transform.position.z);
        timeShift.transform.position = newPos;
        timeShift.transform.SetParent (transform);
    }

    public void OnNotifySkillGoldStormBegin (object obj) {
        GOSkillGoldStorm gos = obj as GOSkillGoldStorm;
        // Starts immediately and repeats at 1 / Rate, so Rate 2 spawns every 0.5 s. Rate already
        // includes the modifiers.
        InvokeRepeating ("AddSkillGoldStormEffect", 0, 1f / (float)gos.Rate);
    }

    public void OnNotifySkillGoldStormFinish (object obj) {
        // Cancels every Invoke on this component; only the gold storm spawner uses one here.
        CancelInvoke ();
    }

    public void OnNotifySkillTimeShiftBegin (object obj) {
        AddSkillTimeShiftEffect ();
    }

    /// <summary>
    /// Empty, so nothing is removed here; the time shift effect spawned at begin is left as is.
    /// </summary>
    public void OnNotifySkillTimeShiftFinish (object obj) {
    }

    public void OnNotifySkillHC2SCBegin (object obj) {
        GameObject hc2sc = GameObject.Instantiate (prefabHCToSC);
        Vector3 newPos = new Vector3 (GOShip.instance.transform.position.x, GOShip.instance.transform.position.y, transform.position.z);
        hc2sc.transform.position = newPos;
        hc2sc.transform.SetParent (transform);
    }
}
