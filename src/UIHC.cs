/*
 * Shows the hard-currency balance and plays its move-in and move-out animations. While the panel
 * is fully in, Update counts the shown value up toward the player's balance at the per-second rate
 * set by SetHCDelta. PlayAni skips requests that repeat the current state or move toward the state
 * it already rests in.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHC : BrideRia.MonoBehaviour {

	//================= 组建引用 START ====================
	public Text textHC;
    //================= 组建引用 END ======================
    private double _oldHC;
    private double _delta;
    private bool _entered;

	private AniUIHC _aniSate = AniUIHC.Out;
	
	public override void OnStart ()
	{
		base.OnStart ();
		_oldHC = Escape.Game.player.HC;
		textHC.text = Util.FormatMoney (Escape.Game.player.HC);
	}

    public void Update()
    {
		if (_entered && _oldHC < Escape.Game.player.HC) {
			// With a delta of 100 and a 0.02-second frame, the shown value rises by 2 that frame.
			double detla = _delta * Time.deltaTime;
			_oldHC += detla;
			textHC.text = Util.FormatMoney (_oldHC);
		}
    }

	public void SetHCDelta(double delta)
    {
        _delta = delta;
        // The display restarts at delta below the balance, so the count-up covers the delta in
        // about one second.
        _oldHC = Escape.Game.player.HC - _delta;
		textHC.text = Util.FormatMoney (_oldHC);
	}

	public void PlayAni (AniUIHC ani)
	{
		if (_aniSate == ani || _aniSate == AniUIHC.In && ani == AniUIHC.MoveIn || _aniSate == AniUIHC.Out && ani == AniUIHC.MoveOut) {
			return;
		}
        Debug.LogFormat("----- UIHC Play Ani: {0}", ani.ToString());
		_aniSate = ani;
		animator.Play (System.Enum.GetName (typeof(AniUIHC), ani));
	}

    /// <summary>
    /// Animation events call these to record that the move has finished; the count-up runs only
    /// while the counter is in.
    /// </summary>
    public void OnAniEventIn()
    {
		_aniSate = AniUIHC.In;
		_entered = true;
	}

	public void OnAniEventOut ()
	{
		_aniSate = AniUIHC.Out;
		_entered = false;
	}
}
