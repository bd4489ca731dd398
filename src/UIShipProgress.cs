/*
 * Shows progress toward the ship's current target as a scrollbar value, a fill image and a
 * percentage, recomputed every frame. It also listens for the menu bar opening or closing and
 * plays the matching short or long animator state.
 */
using BrideRia;
using DG.Tweening;
using Escape;
using Game = Escape.Game;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIShipProgress : BrideRia.MonoBehaviour
{
	public enum AniState
	{
		Long,
		Short,
		LongToShort,
		ShortToLong,
	}
	[SerializeField]
	public Scrollbar sbProgress;
	[SerializeField]
	public Image imgForeground;
	[SerializeField]
	public Text textDistance;
	[SerializeField]
	public Text textTargetID;
	[SerializeField]
	public Text textTime;
	[SerializeField]
	public Text textProgress;

    public override void OnAwake()
    {
        base.OnAwake();

        NotificationCenter.AddEventListener(UIMenuBar.Notify_MenuListStateChanged, this, this.OnNotifyMenuListStateChanged);
    }

    void OnDestroy()
    {
        NotificationCenter.RemoveEventListener(UIMenuBar.Notify_MenuListStateChanged, this);
    }

    public override void OnStart()
	{
		base.OnStart();

		OnScrollbarValueChanged();
	}

	public void Update()
	{
		UpdateProgress();
	}

	private void UpdateProgress()
	{
		SDTarget target = Game.ship.currentTarget;

		// Endless targets always show zero progress.
		if (target.IsEndless)
		{
			float progressValue = 0f;
			sbProgress.value = progressValue;

			textTargetID.text = string.Format("{0}", target.id);
			textProgress.text = string.Format("{0:P}", progressValue);
		}
		else
		{
			double distanceLast = Game.targetDataManager.DistanceBetweenLast(target);
			// Gives the fraction of distanceLast already covered. With distanceLast 1000, target
			// distance 5000 and ship distance 4250, the value is 1 - 750/1000 = 0.75. The value is
			// not clamped here.
			float progressValue = (float)(1 - (target.distance - (Game.ship.distance)) / (distanceLast));
			sbProgress.value = progressValue;

			textTargetID.text = string.Format("{0}", target.id);
			// The P format shows a fraction as a percentage, so 0.75 shows as about 75%.
			textProgress.text = string.Format("{0:P}", progressValue);
		}
	}
		
	#region CallBack

	/// <summary>
	/// Copies the scrollbar value into the image fill. OnStart calls this once so the fill matches
	/// before any change.
	/// </summary>
	public void OnScrollbarValueChanged()
	{
		imgForeground.fillAmount = sbProgress.value;
	}

	/// <summary>
	/// The payload must be a boxed UIMenuBar.State. Any open tab plays LongToShort, and None plays
	/// ShortToLong.
	/// </summary>
	public void OnNotifyMenuListStateChanged(object obj)
	{
		UIMenuBar.State state = (UIMenuBar.State)obj;

		AniState aniState = (state != UIMenuBar.State.None) ? AniState.LongToShort : AniState.ShortToLong;
		this.animator.Play(Enum.GetName(typeof(AniState), aniState));
	}

	/// <summary>
	/// Steps of 0.05, capped at 1; from 0.98 one step gives 1. DebugProgressDown mirrors this with
	/// a floor of 0.
	/// </summary>
	public void DebugProgressUp()
	{
		if (sbProgress.value >= 1f)
		{
			return;
		}
		float progressValue = sbProgress.value;
		progressValue += 0.05f;
		progressValue = progressValue > 1 ? 1 : progressValue;
		sbProgress.value = progressValue;
	}

	public void DebugProgressDown()
	{
		if (sbProgress.value <= 0f)
		{
			return;
		}
		float progressValue = sbProgress.value;
		progressValue -= 0.05f;
		progressValue = progressValue < 0 ? 0 : progressValue;
		sbProgress.value = progressValue;
	}

	#endregion
}
