// Stand-in for the Unity engine: rigid bodies, box and capsule colliders, ray casts and contacts.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void MovePosition(Vector3 iPosition)
		{
			// Moves the body at once, where Unity applies MovePosition during the next physics
			// step.
			position = iPosition;
		}

		public void MoveRotation(Quaternion iRotation)
		{
			transform.rotation = iRotation;
		}

		public void Sleep()
		{
			velocity = Vector3.zero;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	// A box at its position; its rotation is ignored.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		// Where a ray from iOrigin along the unit iDirection enters the box within iDistance.
		internal bool Cast(Vector3 iOrigin, Vector3 iDirection, float iDistance, out RaycastHit oHit)
		{
			oHit = new RaycastHit();
			Vector3 aCenter = transform.position + center;
			float aEnter = float.NegativeInfinity;
			float aExit = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float aHalf = System.Math.Abs(size[i]) / 2.0f;
				if (System.Math.Abs(iDirection[i]) < 1e-8f)
				{
					if (System.Math.Abs(iOrigin[i] - aCenter[i]) > aHalf)
					{
						return false;
					}
					continue;
				}
				float aNear = (aCenter[i] - System.Math.Sign(iDirection[i]) * aHalf - iOrigin[i]) / iDirection[i];
				float aFar = (aCenter[i] + System.Math.Sign(iDirection[i]) * aHalf - iOrigin[i]) / iDirection[i];
				if (aNear > aEnter)
				{
					aEnter = aNear;
					oHit.normal = (i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward) * -System.Math.Sign(iDirection[i]);
				}
				aExit = System.Math.Min(aExit, aFar);
			}
			if (aEnter > aExit || aEnter < 0.0f || aEnter > iDistance)
			{
				return false;
			}
			oHit.distance = aEnter;
			oHit.point = iOrigin + iDirection * aEnter;
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2.0f;
		public int direction = 1;
	}

	public class HingeJoint : Component
	{
		public Rigidbody connectedBody;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 iOrigin, Vector3 iDirection)
		{
			origin = iOrigin;
			direction = iDirection.normalized;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask iMask)
		{
			return iMask.value;
		}

		public static implicit operator LayerMask(int iValue)
		{
			return new LayerMask { value = iValue };
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		/// <summary>
		/// Fixed here; Unity's Physics.gravity is a property that can be set.
		/// </summary>
		public static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Linecast(Vector3 iStart, Vector3 iEnd, out RaycastHit oHit, int iLayerMask)
		{
			return Raycast(new Ray(iStart, iEnd - iStart), out oHit, Vector3.Distance(iStart, iEnd), iLayerMask);
		}

		// The nearest enabled box on the mask's layers.
		public static bool Raycast(Ray iRay, out RaycastHit oHit, float iDistance, int iLayerMask)
		{
			return Cast(iRay.origin, iRay.direction, iDistance, iLayerMask, null, out oHit) != null;
		}

		private static BoxCollider Cast(Vector3 iOrigin, Vector3 iDirection, float iDistance, int iLayerMask, GameObject iIgnore, out RaycastHit oHit)
		{
			oHit = new RaycastHit();
			BoxCollider aNearest = null;
			foreach (BoxCollider aBox in Object.FindObjectsOfType<BoxCollider>())
			{
				RaycastHit aHit;
				if (aBox.enabled && aBox.gameObject != iIgnore && (iLayerMask & (1 << aBox.gameObject.layer)) != 0 &&
					aBox.Cast(iOrigin, iDirection, iDistance, out aHit) && (aNearest == null || aHit.distance < oHit.distance))
				{
					aNearest = aBox;
					oHit = aHit;
				}
			}
			return aNearest;
		}

		// Moves the bodies, then tells each body whose capsule axis crosses a box, at the crossing
		// nearest the axis's forward end.
		internal static void Step(float iDeltaTime)
		{
			foreach (Rigidbody aBody in Object.FindObjectsOfType<Rigidbody>())
			{
				if (!aBody.isKinematic)
				{
					if (aBody.useGravity)
					{
						aBody.velocity += gravity * iDeltaTime;
					}
					aBody.position += aBody.velocity * iDeltaTime;
				}
			}
			foreach (Rigidbody aBody in Object.FindObjectsOfType<Rigidbody>())
			{
				CapsuleCollider aCapsule = aBody ? aBody.GetComponent<CapsuleCollider>() : null;
				if (aCapsule == null || !aCapsule.enabled)
				{
					continue;
				}
				Vector3 aAxis = aBody.transform.rotation * (aCapsule.direction == 0 ? Vector3.right : aCapsule.direction == 1 ? Vector3.up : Vector3.forward);
				RaycastHit aHit;
				BoxCollider aBox = Cast(aBody.position + aAxis * (aCapsule.height / 2.0f), -aAxis, aCapsule.height, -1, aBody.gameObject, out aHit);
				if (aBox != null)
				{
					Collision aCollision = new Collision { gameObject = aBox.gameObject, contacts = new[] { new ContactPoint { point = aHit.point, normal = aHit.normal } } };
					// Only OnCollisionStay is sent and nothing pushes the body back out, unlike
					// Unity, which also sends OnCollisionEnter and OnCollisionExit and resolves
					// the contact.
					aBody.gameObject.SendMessage("OnCollisionStay", aCollision);
				}
			}
		}
	}
}
