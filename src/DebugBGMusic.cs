/*
 * Debug panel that steps the game's background music through a list of clips and shows the name of
 * the clip that is playing.
 */
using System;
using System.Collections.Generic;
using BrideRia;
using UnityEngine;
using UnityEngine.UI;

public class DebugBGMusic : BrideRia.MonoBehaviour
{
	public List<AudioClip> 	BGMusics = new List<AudioClip>();
	public Text 			textCurPlay;

	int 					_index;

	// Use this for initialization
	public override void OnStart ()
	{
		base.OnStart();

		UpdateText();
	}

	void UpdateText()
	{
		textCurPlay.text = string.Format("Playing：{0}", Game.audioManager.musicSource.clip.name);
	}

	void ChangeBGMusic()
	{
		Game.audioManager.StopMusic();
		// The music is stopped before the clip is swapped, then started again.
		Game.audioManager.musicSource.clip = BGMusics[_index];
		Game.audioManager.PlayMusic();
		UpdateText();
	}

	//button handler

	public void OnBtnLast()
	{
		// The index wraps both ways: with three clips, Last from 0 gives 2, and Next from 2 gives
		// 0.
		_index--;
		if(_index < 0)
		{
			_index = BGMusics.Count - 1;
		}

		ChangeBGMusic();
	}

	public void OnBtnNext()
	{
		_index++;
		if(_index >= BGMusics.Count)
		{
			_index = 0;
		}

		ChangeBGMusic();
	}
}
