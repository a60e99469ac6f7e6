// Stand-in for Unity's Standard Assets: the third-person AI character (AICharacterControl and
// ThirdPersonCharacter) and the CrossPlatformInput namespace. Written from the game's calls only.
using UnityEngine;
using UnityEngine.AI;

namespace UnityStandardAssets.Characters.ThirdPerson {

	/// <summary>
	/// While enabled, sends its NavMeshAgent to its target's position every frame.
	/// </summary>
	public class AICharacterControl : MonoBehaviour {
		public Transform target;

		void Update () {
			if (target != null)
				GetComponent<NavMeshAgent> ().SetDestination (target.position);
		}

		public void SetTarget (Transform target) {
			this.target = target;
		}
	}

	/// <summary>
	/// The character body that AICharacterControl moves; the scripts only enable, disable or
	/// destroy it.
	/// </summary>
	public class ThirdPersonCharacter : MonoBehaviour {
	}
}

namespace UnityStandardAssets.CrossPlatformInput {

	// PlayerScript names this namespace but uses nothing from it.
	internal static class CrossPlatformInputNamespace {
	}
}
