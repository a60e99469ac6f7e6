// Stand-in for Control Freak's TouchController: the on-screen joysticks. Written from the
// game's calls only.
using UnityEngine;

/// <summary>
/// The touch sticks. GetAxis reads the first stick's position, which the host sets.
/// </summary>
public class TouchController : MonoBehaviour {
	public TouchStick[] sticks = { new TouchStick () };

	/// <summary>
	/// "Horizontal" is the first stick's x, "Vertical" its y; any other axis is 0.
	/// </summary>
	public float GetAxis (string axis) {
		if (sticks.Length == 0)
			return 0f;
		if (axis == "Horizontal")
			return sticks [0].position.x;
		if (axis == "Vertical")
			return sticks [0].position.y;
		return 0f;
	}

	[System.Serializable]
	public class TouchStick {
		// Where the stick is held, each axis from -1 to 1.
		public Vector2 position;
		public bool overrideColors;
		public Color releasedBaseColor = Color.white;
		public Color releasedHatColor = Color.white;
		public Color pressedBaseColor = Color.white;
		public Color pressedHatColor = Color.white;
		public Texture2D releasedBaseImg;
	}
}
