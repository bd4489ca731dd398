/*
 * A list cell that shows one promoted app's icon, name and description, and opens that app's store
 * link when clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrideRia
{
	public class MoreGameCell : MonoBehaviour
	{
		private PromoteManager.AppInfo _appInfo;

		//components
		public Image imgIcon;
		public Text textName;
		public Text textDesc;

        public override void OnStart()
        {
            base.OnStart();

        }

        public void BindAppInfo(PromoteManager.AppInfo appInfo)
		{
			_appInfo = appInfo;
			// The icon arrives through a callback, at once if cached and otherwise after the
			// download; the texts are set without waiting for it.
			_appInfo.GetIconSprite(this, (spr) => {
				imgIcon.sprite = spr;
			});
			textName.text = _appInfo.name;
			textDesc.text = _appInfo.desc;
		}

		public void OnBtnClick()
		{
		    // Clicks before BindAppInfo has run are ignored.
		    if (_appInfo != null)
		    {
			    _appInfo.OpenLinkURL();
			}
		}
	}
}
