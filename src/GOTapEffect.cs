/*
 * Shows touch feedback. Each tap or auto-tap skill tick spawns a particle prefab under this
 * object, using the boosted prefab while a tap boost skill is active. A held finger drags one
 * reused gold-finger particle system. Boost state comes only from the boost begin and finish
 * notifications, which are registered on awake and removed on destroy.
 */
using UnityEngine;
using BrideRia;

public class GOTapEffect : BrideRia.MonoBehaviour
{
	public GameObject prefabTap;

	public GameObject prefabTapWithBoost;

	public GameObject prefabGoldFinger;

	private bool _isBoostTime;

	public ParticleSystem particleGoldFinger;

	public override void OnAwake()
	{
		base.OnAwake();
		NotificationCenter.AddEventListener(GOSkillAutoTap.Notify_SKillAutoTapOnce, this, new System.Action<object>(this.OnNotifySkillAutoTapOnce));
		NotificationCenter.AddEventListener(GOSkillTapBoost.Notify_SkillTapBoostBegin, this, new System.Action<object>(this.OnNotifySkillTapBoostBegin));
		NotificationCenter.AddEventListener(GOSkillTapBoost.Notify_SkillTapBoostFinish, this, new System.Action<object>(this.OnNotifySkillTapBoostFinish));
	}

	private void OnDestroy()
	{
		NotificationCenter.RemoveEventListener(GOSkillAutoTap.Notify_SKillAutoTapOnce, this);
		NotificationCenter.RemoveEventListener(GOSkillTapBoost.Notify_SkillTapBoostBegin, this);
		NotificationCenter.RemoveEventListener(GOSkillTapBoost.Notify_SkillTapBoostFinish, this);
	}

	public override void OnStart()
	{
		base.OnStart();
	}

	public void TapScreen(Vector2 screenPos)
	{
		Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y));
		// ScreenToWorldPoint is given depth 0, so the depth is replaced with this object's z to
		// put the effect on its plane.
		position.z = base.transform.position.z;
		this.AddParticleEffect(position);
	}

	public void AddParticleEffect(Vector3 pos)
	{
		GameObject effect;
		if (this._isBoostTime)
		{
			effect = UnityEngine.Object.Instantiate<GameObject>(this.prefabTapWithBoost);
		}
		else
		{
			effect = UnityEngine.Object.Instantiate<GameObject>(this.prefabTap);
		}
		effect.transform.position = pos;
		// Spawned effects are parented here, but nothing in this class destroys them.
		effect.transform.SetParent(base.transform);
	}

	public void HeldScreen(Vector2 screenPos)
	{
		Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y));
		position.z = base.transform.position.z;
		// The same particle object is reused across holds. It is activated and started only when
		// it isn't already, so repeated calls each frame just move it.
		if (!this.particleGoldFinger.gameObject.activeSelf)
		{
			this.particleGoldFinger.gameObject.SetActive(true);
		}
		this.particleGoldFinger.transform.position = position;
		if (!this.particleGoldFinger.isPlaying)
		{
			this.particleGoldFinger.Play();
		}
	}

	public void CancelHeldScreen()
	{
		if (this.particleGoldFinger.isPlaying)
		{
			this.particleGoldFinger.Stop();
			this.particleGoldFinger.gameObject.SetActive(false);
		}
	}

	public void OnNotifySkillTapBoostBegin(object obj)
	{
		this._isBoostTime = true;
	}

	public void OnNotifySkillTapBoostFinish(object obj)
	{
		this._isBoostTime = false;
	}

	public void OnNotifySkillAutoTapOnce(object obj)
	{
		// Auto-taps land at a random world position within x ±3.75 and y ±3, not at a touch point.
		float x = UnityEngine.Random.Range(-3.75f, 3.75f);
		float y = UnityEngine.Random.Range(-3f, 3f);
		Vector3 pos = new Vector3(x, y, base.transform.position.z);
		this.AddParticleEffect(pos);
	}
}
