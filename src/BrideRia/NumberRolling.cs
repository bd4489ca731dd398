/*
 * Animates a Text from startNumber to endNumber over duration seconds once Run is called, then
 * writes the exact end value and raises OnFinished.
 */
using System;
using UnityEngine.UI;

namespace BrideRia
{
	public class NumberRolling : MonoBehaviour
	{
		protected double _currentNumber;
		protected Text _text;
		private bool _running;

		public double startNumber;
		public double endNumber;
		public float duration = 1f;
		public string format = "{0}";
		public Action OnFinished;

		private float _lastTime;

		public override void OnAwake ()
		{
			_text = GetComponent<Text>();
		}

		public void Run()
		{
			_currentNumber = startNumber;
			_lastTime = UnityEngine.Time.time;
			_running = true;
			UnityEngine.Debug.LogFormat("Run from {0} to {1} in {2}", startNumber, endNumber, duration);
		}

		public virtual void Update()
		{
			if(_running == false)	return;

			//stop
			if( (endNumber > startNumber && _currentNumber > endNumber) ||
				(endNumber < startNumber && _currentNumber < endNumber) ||
				(endNumber == startNumber)){
				// The value may overshoot by part of a frame before stopping. Equal start and end
				// numbers finish at once, and FinishRun writes the exact end number.
				FinishRun();
				return;
			}

			// Each frame adds its elapsed share of the range; for example, going from 0 to 100
			// over 2 s, a 0.5 s frame adds 25.
			var delta = (UnityEngine.Time.time - _lastTime) / duration * (endNumber - startNumber);
			_lastTime = UnityEngine.Time.time;

			_currentNumber += delta;
			_text.text = string.Format(format, _currentNumber);
		}

		private void FinishRun()
		{
			_text.text = string.Format(format, endNumber);
			_running = false;
			if(OnFinished != null)
				OnFinished();
		}
	}
}
