using UnityEngine;

/// <summary>
/// Add this flag to a SpriteRenderer, whose sprite will be changed based on current country.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class FlagSpriteRenderer : MonoBehaviour {
	private SpriteRenderer sprRenderer;
	
	private void Awake() {
		sprRenderer = GetComponent<SpriteRenderer>();
	}

	private void OnEnable() {
		// Runs on every enable, so a country change shows after the object is re-enabled.
		sprRenderer.sprite = SpriteHelper.GegNationalFlag(API.Country);
	}

}
