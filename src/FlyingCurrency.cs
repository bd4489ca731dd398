/*
 * Flies one coin along a curved, spinning DOTween path to a target, then raises a static
 * completion event with its currency and amount and destroys itself. Listeners such as
 * TextFlyingCurrency add the amount as each coin lands.
 */
using Currency = Player.Currency;
using System;
using DG.Tweening;
using UnityEngine;

public class FlyingCurrency : MonoBehaviour {

	Currency currency;
	double amount;
	Vector3 destination;
	Vector3 start;
	public static event Action<Currency,double> ActionFlyingComplete;

    public void Init (Currency currency, double amount, Vector3 targetPos, float duration = -1)
	{
		this.currency = currency;
		this.amount = amount;
		start = transform.position;
		destination = targetPos;
		// The control point is a random offset within 600 units of the start, so each coin takes a
		// different curve.
		Vector3 control = start + (Vector3)UnityEngine.Random.insideUnitCircle * 600;
		Vector3[] controlPoints = Bezier.MakeBezierPoints (start, destination, control, destination, 5);
		if (duration < 0) {
			// A negative duration means the caller gave no speed, so a random 1 to 2.5 seconds is
			// used.
			duration = UnityEngine.Random.Range (1f, 2.5f);
		}
		Sequence move = DOTween.Sequence ();
		move.Append (transform.DOPath (controlPoints, duration, PathType.CatmullRom, PathMode.Full3D, 10).SetEase (Ease.InSine));
		move.Join (transform.DORotate (Vector3.back * UnityEngine.Random.Range (-1f, 1f) * 360 * 8, duration, RotateMode.FastBeyond360));
		move.OnComplete (() => {
			if (ActionFlyingComplete != null) {
				ActionFlyingComplete (this.currency, this.amount);
			}
			DestroyImmediate (gameObject);
		});
	}
}
