using BrideRia;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Auto fly label.
/// 主要用于点击事件的反馈 动画效果.
/// </summary>
public class AutoFlyLabel : BrideRia.MonoBehaviour 
{

	/// <summary>
	///
	///	Member Variables Private.
	///
	/// </summary>
	private Vector3			_target;

	/// <summary>
	///
	///	Member Variables Public.
	///
	/// </summary>
	public Vector3			maxDistance	= new Vector3(0, 0.5f, 0);

	/// <summary>
	/// Length of the fly animation in seconds.
	/// </summary>
	public float			duration	= 1;

	/// <summary>
	/// The target is fixed once at start from the start position, so a later move does not shift
	/// it.
	/// </summary>
	public override void OnStart ()
	{
		base.OnStart ();
		_target	= transform.position + maxDistance;
		transform.DOMove (_target, duration);
	}
}
