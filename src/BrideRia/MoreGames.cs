/*
 * Two promotion dialogs. One adds a cell for each app in the more-games list when it starts; the
 * other shows a single app's name, description and icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrideRia
{
	public class DlgMoreGames : Dialog
	{
		public GameObject prefabMoreGameCell;
		public Transform transContent;

		public override void OnStart()
		{
			base.OnStart();
			InitList();
		}

		private void InitList()
		{
			var apps = Game.promoteManager.MoreGameApps;
			foreach (var app in apps)
			{
				AddCellByInfo(app);
			}
		}

		private void AddCellByInfo(PromoteManager.AppInfo appInfo)
		{
			var cell = GameObject.Instantiate(prefabMoreGameCell);
			var mgCell = cell.GetComponent<MoreGameCell>();
			mgCell.BindAppInfo(appInfo);

			// SetParent keeps world scale by default, so the local scale is reset to one
			// afterwards to undo any scaling from the parent canvas.
			cell.transform.SetParent(this.transContent);
			var rect = cell.GetComponent<RectTransform>();
			rect.localScale = Vector3.one;
		}
	}

	public class DlgPopoutApp : Dialog
	{
		public Image appIcon;

		public void SetApp(PromoteManager.AppInfo info)
		{
			textTitle.text = info.name;
			textContent.text = info.desc;
			info.GetIconSprite(this, (spr) => {
                appIcon.sprite = spr;
			});
		}
	}
}
