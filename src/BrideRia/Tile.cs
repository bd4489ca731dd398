using UnityEngine;

namespace BrideRia {
	/// <summary>
	/// Component that tags a tile object with an integer ID.
	/// </summary>
	public class Tile : MonoBehaviour {
		public int ID;
	}
}
