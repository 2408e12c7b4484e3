// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Collider collider { get; set; }
		/// <summary>
		/// Always the collider's transform; Unity gives the hit rigidbody's transform when there is
		/// one.
		/// </summary>
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}
}
