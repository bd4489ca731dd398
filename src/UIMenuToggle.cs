/*
 * Wraps a UI Toggle and swaps its icon between a normal and a selected sprite. Setting isOn
 * through this wrapper updates the icon at once, and ShowHighLight flashes the icon with a tween.
 */
using BrideRia;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIMenuToggle : BrideRia.MonoBehaviour
{
	public Toggle toggle;
	public Image imgIcon;
	public Sprite sprNormal;
	public Sprite sprSelected;
	public Material matHighLight;

	public bool isOn
	{
		get { return toggle.isOn; }
		// Refreshes the icon directly, so the icon stays correct even when the Toggle's own change
		// event does not reach OnTglValueChanged.
		set
		{
			toggle.isOn = value;
			OnTglValueChanged();
		}
	}

	public override void OnStart()
	{
		base.OnStart();

		UpdateIconStatus();
	}

	private void UpdateIconStatus()
	{
		imgIcon.sprite = toggle.isOn ? sprSelected : sprNormal;
	}

	/// <summary>
	/// Starts dark grey with the highlight material, then tweens to white over 0.2s with 6 yoyo
	/// loops, about 1.2s in all. It ends by restoring white and clearing the material.
	/// </summary>
	public void ShowHighLight()
	{
		imgIcon.color = new Color32(80, 80, 80, 255);
		imgIcon.material = matHighLight;

		imgIcon.DOColor (Color.white, 0.2f).SetLoops (6,LoopType.Yoyo).OnComplete (() => {
			imgIcon.material = null;
			imgIcon.color = Color.white;
		});
	}

	#region Callback

	public void OnTglValueChanged()
	{
		UpdateIconStatus();
	}

	#endregion
}
