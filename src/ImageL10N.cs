using BrideRia;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Add this to an Image, whose sprite will be changed based on current language.
/// </summary>
[RequireComponent(typeof(Image))]
public class ImageL10N : UnityEngine.MonoBehaviour {
	public Sprite sprEn;
	public Sprite sprZh;
	
	private Image image;
	
	private void Awake() {
		image = GetComponent<Image>();
	}
	
	private void OnEnable() {
		ChangeSprByLan();
	}
	
	private void ChangeSprByLan() {
		// Both Chinese variants share one sprite; every other language falls back to the English
		// sprite.
		if (L10N.Instance.CurLanguage == SystemLanguage.ChineseSimplified ||
			L10N.Instance.CurLanguage == SystemLanguage.ChineseTraditional) {
			image.sprite = sprZh;
		}
		else {
			image.sprite = sprEn;
		}
	}

}
