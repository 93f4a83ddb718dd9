/*
 * Builds one climbing rope between a free clutch start and a clutch end with a rigidbody. It then
 * checks the bend points that the rope's collision reports and the vertex count of its tube mesh
 * after short runs. Walls are boxes on the WALL layer, which the stub ray casts can hit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RopeTests : WorldTest
{
	private readonly Transform mClutchStart;
	private readonly Transform mClutchEnd;
	private readonly RopeController mRope;

	// A climber's rope from an anchor at (0, 10, 0) to the clutch at the origin, with a camera.
	public RopeTests()
	{
		ST_Singleton<CameraController>.GetInstance();
		mClutchStart = new GameObject("ClutchStart").transform;
		mClutchEnd = new GameObject("ClutchEnd").transform;
		mClutchEnd.position = Vector3.down;
		mClutchEnd.gameObject.AddComponent<Rigidbody>();
		GameObject aRope = new GameObject("Rope");
		// The object stays inactive while its components are added and Radius is set, so their
		// Awake runs only at SetActive(true), once all three exist.
		aRope.SetActive(false);
		mRope = aRope.AddComponent<RopeController>();
		mRope.Radius = 0.1f;
		aRope.AddComponent<RopeMesh>().jointSpacing = 0.5f;
		aRope.AddComponent<MeshRenderer>();
		aRope.SetActive(true);
		mRope.SetUp(mClutchStart, mClutchEnd);
		mRope.UpdateAnchorPoint(new Vector3(0, 10, 0), false);
	}

	private static BoxCollider Wall(Vector3 iPosition, Vector3 iSize)
	{
		GameObject aWall = new GameObject("Wall");
		aWall.layer = (int)Layer.WALL;
		aWall.transform.position = iPosition;
		BoxCollider aBox = aWall.AddComponent<BoxCollider>();
		aBox.size = iSize;
		return aBox;
	}

	private int MeshVertices()
	{
		return mRope.GetComponent<MeshFilter>().mesh.vertices.Length;
	}

	[Fact]
	public void SetUpMakesTheTailRopeAndEachFrameBuildsTheTubeMesh()
	{
		QuickRope2 aTail = Object.FindObjectOfType<QuickRope2>();
		Assert.Single(Object.FindObjectsOfType<RopeCollision>());
		// The tail is expected to end 15 units along -z from the clutch end, at (0, -1, -15).
		Assert.Equal(mClutchEnd.position + Vector3.back * 15.0f, aTail.ropeEnd.transform.position);
		Assert.Same(aTail.rigidbody, mClutchEnd.GetComponent<HingeJoint>().connectedBody);
		Assert.True(mClutchEnd.rigidbody.isKinematic);
		Run(0.1f);
		Assert.Equal(new[] { new Vector3(0, 10, 0), Vector3.zero, Vector3.down }, mRope.GetCollision().GetBonePoints());
		Assert.Equal(25 * 6, MeshVertices());
		ST_Singleton<ClimbDownManager>.GetInstance().Begin();
		Run(0.1f);
		Assert.Equal(3 * 6, MeshVertices());
		ST_Singleton<ClimbDownManager>.GetInstance().isPause = true;
		Run(0.1f);
		Assert.Equal(25 * 6, MeshVertices());
	}

	[Fact]
	public void AWallBetweenAnchorAndClutchBendsTheRopeUntilTheLineIsClear()
	{
		BoxCollider aWall = Wall(new Vector3(0, 5, 0), new Vector3(1, 1, 1));
		Run(0.1f);
		Vector3[] aPoints = mRope.GetCollision().GetBonePoints();
		// 4.45 is 0.05 below the wall's bottom face, since a 1-unit box centred at y 5 spans 4.5
		// to 5.5.
		Assert.Equal(new[] { new Vector3(0, 10, 0), new Vector3(0, 4.45f, 0), Vector3.zero, Vector3.down }, aPoints);
		ST_Singleton<ClimbDownManager>.GetInstance().Begin();
		Run(0.1f);
		// Four bone points give 4 * 6 = 24 vertices; vertex 6 is expected at the second point,
		// shifted by the radius 0.1 along x.
		Assert.Equal(4 * 6, MeshVertices());
		Assert.Equal(new Vector3(0, 4.45f, 0) + new Vector3(0.1f, 0, 0), mRope.GetComponent<MeshFilter>().mesh.vertices[6]);
		aWall.transform.position = new Vector3(10, 5, 0);
		Run(0.1f);
		Assert.Equal(3, mRope.GetCollision().GetBonePoints().Length);
	}

	[Fact]
	public void TheAnchorIsPlantedOnTheWallAndTheRopeMovesHidesAndEnds()
	{
		Wall(new Vector3(0, 10, 5), new Vector3(10, 10, 1));
		mRope.UpdateAnchorPoint(new Vector3(1, 12, 0), true);
		Run(0.1f);
		// The wall's near face is at z 4.5 and it spans x -5 to 5 and y 5 to 15. So the anchor at
		// (1, 12) is planted on that face, while y 30 is above the wall and stays where given.
		Assert.Equal(new Vector3(1, 12, 4.5f), mRope.GetCollision().GetBonePoints()[0]);
		mRope.UpdateAnchorPoint(new Vector3(1, 30, 0), true);
		Run(0.1f);
		Assert.Equal(new Vector3(1, 30, 0), mRope.GetCollision().GetBonePoints()[0]);

		QuickRope2 aTail = Object.FindObjectOfType<QuickRope2>();
		// A nonzero velocity on one joint shows that MovePosition zeroes every joint's velocity as
		// well as moving it.
		aTail.Joints[3].rigidbody.velocity = Vector3.up;
		mRope.MovePosition(new Vector3(0, -50, 0));
		Assert.All(aTail.Joints, j => Assert.Equal(new Vector3(0, -50, 0), j.rigidbody.position));
		Assert.All(aTail.Joints, j => Assert.Equal(Vector3.zero, j.rigidbody.velocity));

		mRope.SetVisible(false);
		Assert.False(mRope.renderer.enabled || aTail.renderer.enabled);
		mRope.SetVisible(true);
		Assert.True(mRope.renderer.enabled && aTail.renderer.enabled);
		Wall(new Vector3(0, 5, 0), new Vector3(1, 1, 1));
		Run(0.1f);
		Assert.Equal(4, mRope.GetCollision().GetBonePoints().Length);
		mRope.Terminate();
		Run(0.1f);
		Assert.Empty(Object.FindObjectsOfType<RopeCollision>());
		Assert.Empty(Object.FindObjectsOfType<QuickRope2>());
		Assert.Empty(Object.FindObjectsOfType<Transform>().Where(t => new[] { "RopeEnd", "RopeAnchor", "New Game Object" }.Contains(t.name)));
	}
}
