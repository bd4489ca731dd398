using System;
using System.Collections.Generic;
using System.Linq;
using BrideRia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Game = Escape.Game;
using Object = UnityEngine.Object;

public class HudTests : GameTest
{
    PlayScene scene;
    static readonly List<string> errors = new List<string>();

    /// <summary>A new game with a name, in the play scene, with the tutorial's dialog, arrow and finger prefabs and the HUD the scene holds.</summary>
    void Play()
    {
        Boot();
        Application.logMessageReceived += (c, s, t) => { if (t == LogType.Exception || t == LogType.Error) errors.Add(c + "\n" + s); };
        Game.player.Name = "pilot";
        SceneManager.LoadScene("PlayScene");
        Frames(1);
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        new GameObject("Canvas", typeof(Canvas));
        var tut = Game.tutCreater;
        var tip = Prefab<DlgTutorial>();
        tip.delayCanTouchClose = 1;
        tut.prefabDlgTutorial = tip.gameObject;
        tut.prefabTutTapAsteroid = Prefab<TutTapStone>().gameObject;
        tut.prefabTutTapBlackHole = Prefab<TutTapBlackhole>().gameObject;
        tut.prefabTutArrow = Prefab<TutArrow>().gameObject;
        tut.prefabTutFinger = Prefab<Animator>().gameObject;
        var display = Build<CurrencyDisplay>();
        display.prefabFlyingSC = Prefab<FlyingCurrency>().gameObject;
        display.prefabFlyingHC = Prefab<FlyingCurrency>().gameObject;
        Build<SpaceObjectManager>();
        scene = Build<PlayScene>();
        scene.ship.speedLabel.AddComponent<Text>();
    }

    /// <summary>A prefab asset: the component with its fields, inactive, and for a dialog the Content and Mask children it needs.</summary>
    static T Prefab<T>() where T : Component
    {
        var holder = new GameObject("prefab");
        holder.SetActive(false);
        var c = Build<T>(holder);
        if (c is Dialog)
        {
            ((Dialog)(object)c).touchOutsideClose = false;
            new GameObject("Content").transform.SetParent(c.transform);
            new GameObject("Mask").transform.SetParent(c.transform);
        }
        return c;
    }

    static T Shown<T>() where T : Object { return Object.FindObjectsOfType<T>().SingleOrDefault(); }

    static void TapMask(Dialog dlg) { dlg.transform.Find("Mask").GetComponent<Button>().onClick.Invoke(); }

    [Fact]
    public void TutorialShowsEachStepsTipAndTheFirstActionsCompleteTheStepsIntoTheSave()
    {
        Play();
        Frames(1);
        var dlg = Shown<DlgTutorial>();
        Assert.True(dlg != null, string.Join("\n", errors));
        Assert.True(L10N.T("TUT_LAUNCH") == dlg.textTips.text, string.Join("\n", errors));
        Assert.Equal(TutStep.TUT_LAUNCH, DlgTutorial.Step);
        Assert.Equal(2, Game.player.tutTipsStep);
        Frames(1);
        Assert.False(dlg.textTapContinue.enabled);

        Frames(50);
        Assert.True(dlg.textTapContinue.enabled);
        TapMask(dlg);
        Assert.True(dlg.animator.GetBool("exit"));
        dlg.Close();
        Assert.Equal(TutStep.TUT_FINISH, DlgTutorial.Step);
        var sw = System.Diagnostics.Stopwatch.StartNew();
        Frames(1);
        Console.Error.WriteLine("frame " + sw.ElapsedMilliseconds);

        LeanTouch.RaiseFingerDown(new LeanFinger());
        scene.shipLaunch.OnAniAfterLaunchComplete();
        Assert.Equal((int)TutStep.TUT_TAPTAP, Game.player.tutStep);
        Frames(2);
        dlg = Shown<DlgTutorial>();
        Assert.Equal(L10N.T("TUT_TAPTAP"), dlg.textTips.text);
        Assert.Null(scene.uiController.transform.Find("TutFinger"));
        dlg.Close();
        Frames(1);
        Assert.NotNull(scene.uiController.transform.Find("TutFinger"));

        for (int i = 0; i < 11; i++) LeanTouch.RaiseFingerDown(new LeanFinger());
        Assert.Equal((int)TutStep.TUT_FIRST_UPGRADE, Game.player.tutStep);
        Frames(2);
        Assert.Null(scene.uiController.transform.Find("TutFinger"));

        Engine.Pause(true);
        Boot();
        Assert.Equal((int)TutStep.TUT_FIRST_UPGRADE, Game.player.tutStep);
        Assert.Equal(3, Game.player.tutTipsStep);
    }
}
