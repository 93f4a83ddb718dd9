// Stand-in for the QuickRope 2 rope asset: lays the rope's joints, with no rope simulation.
using System.Collections.Generic;
using UnityEngine;

public enum BasicRopeTypes
{
	Mesh,
}

public enum RopeColliderType
{
	Capsule,
}

public enum RopeSolver
{
	None,
}

public class QuickRope2 : MonoBehaviour
{
	public GameObject ropeEnd;
	public float colliderRadius;
	public float jointSpacing = 1.0f;
	public RopeColliderType colliderType;
	public RopeSolver solverOverride;
	public float mass;
	public float drag;
	public float angDrag;
	public bool useGravity;
	public bool enablePhysics;
	public List<GameObject> Joints = new List<GameObject>();

	// A rope object at iStart with its end object at iEnd.
	public static QuickRope2 Create(Vector3 iStart, Vector3 iEnd, BasicRopeTypes iType)
	{
		GameObject aRope = new GameObject("Rope");
		aRope.transform.position = iStart;
		aRope.AddComponent<Rigidbody>().isKinematic = true;
		aRope.AddComponent<QuickRope2Mesh>();
		aRope.AddComponent<MeshRenderer>();
		QuickRope2 aQuickRope = aRope.AddComponent<QuickRope2>();
		aQuickRope.ropeEnd = new GameObject("RopeEnd");
		aQuickRope.ropeEnd.transform.parent = aRope.transform;
		aQuickRope.ropeEnd.transform.position = iEnd;
		return aQuickRope;
	}

	// Joints with kinematic bodies every jointSpacing from the rope to its end.
	public void ApplyRopeSettings()
	{
		foreach (GameObject aJoint in Joints)
		{
			Destroy(aJoint);
		}
		Joints.Clear();
		Vector3 aSpan = ropeEnd.transform.position - transform.position;
		for (int i = 0; i <= (int)(aSpan.magnitude / jointSpacing); i++)
		{
			GameObject aJoint = new GameObject("Joint_" + i);
			aJoint.transform.parent = transform;
			aJoint.transform.position = transform.position + aSpan.normalized * (jointSpacing * i);
			aJoint.AddComponent<Rigidbody>().isKinematic = true;
			Joints.Add(aJoint);
		}
	}
}

public class QuickRope2Mesh : MonoBehaviour
{
	public AnimationCurve curve;
	public float textureTiling = 1.0f;
}
