// Stand-in for UnityEngine's Physics and RaycastHit (Unity 4 engine API): physics is not simulated, so no ray ever hits.
namespace UnityEngine
{
	/// <summary>
	/// Every hit stays the default value, with zero point, normal and distance and a null collider
	/// and transform, where Unity fills them from the collider struck.
	/// </summary>
	public struct RaycastHit
	{
		public Vector3 point { get; }
		public Vector3 normal { get; }
		public float distance { get; }
		public Collider collider { get; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		public static bool Raycast(Ray ray, float distance, int layerMask)
		{
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			return false;
		}
	}
}
