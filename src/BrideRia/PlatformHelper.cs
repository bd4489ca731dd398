namespace BrideRia {
	public class PlatformHelper : MonoBehaviour {
		public SupportPlatform platform;

		public override void OnAwake(){
			base.OnAwake ();
			#if UNITY_EDITOR
			base.gameObject.SetActive (true);
			#else
			base.gameObject.SetActive(platform != SupportPlatform.iOSOnly);
			#endif
		}
	}
}
