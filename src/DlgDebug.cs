/*
 * Debug dialog whose buttons leave the current scene for a ship or planet test scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

using BrideRia;

public class DlgDebug : BrideRia.Dialog
{
    // Use this for initialization
    public override void OnStart()
    {
        base.OnStart();
    }

    #region Button Handlers

    public void OnBtnDebugShipScene()
    {
        // LoadScene by name needs the scene to be in the build settings.
        SceneManager.LoadScene("TestShipScene");
    }

    public void OnBtnDebugPlanetScene()
    {
        SceneManager.LoadScene("TestPlanets");
    }
    #endregion
}
