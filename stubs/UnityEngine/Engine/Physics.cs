// Stand-in for UnityEngine physics (Physics, Physics2D, colliders, Rigidbody, RaycastHit, Collision, Cloth): no simulation here; a raycast hits nothing and bodies keep the values they are given.
namespace UnityEngine
{
	public sealed class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public sealed class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point) { return null; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
		/// <summary>
		/// Only the collider's transform is used; Unity gives the attached rigidbody's transform
		/// when there is one.
		/// </summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public sealed class PhysicMaterial : Object { }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
	}

	public sealed class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
	}

	public class Collider2D : Behaviour { }

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public CollisionDetectionMode collisionDetectionMode;

		/// <summary>
		/// Changes neither velocity nor angularVelocity here; in Unity the force changes both.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position) { }
	}

	public struct ClothSphereColliderPair
	{
		public SphereCollider first;
		public SphereCollider second;

		public ClothSphereColliderPair(SphereCollider a) { first = a; second = null; }
	}

	public sealed class Cloth : Component
	{
		public ClothSphereColliderPair[] sphereColliders = new ClothSphereColliderPair[0];
	}
}
