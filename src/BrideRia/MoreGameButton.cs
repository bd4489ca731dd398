/*
 * A button component that, once started, opens the more-games dialog through the promote manager
 * on each click.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrideRia
{
	[RequireComponent(typeof(Button))]
	public class MoreGameButton : MonoBehaviour
	{
		private Button button;

		public override void OnStart()
		{
			base.OnStart();
			button = GetComponent<Button>();
			button.onClick.AddListener(OnClick);
		}

		public void OnClick()
		{
			Game.promoteManager.ShowMoreGames();
		}
	}
}
