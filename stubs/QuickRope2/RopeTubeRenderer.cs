// Stand-in for the QuickRope 2 rope asset's tube renderer: builds a tube mesh round a line of points.
using System;
using System.Collections.Generic;
using UnityEngine;

public class RopeTubeRenderer
{
	public bool calculateTangents;
	private readonly GameObject mObject;
	private Vector3[] mPoints = new Vector3[0];
	private Quaternion[] mRotations = new Quaternion[0];
	private float[] mRadiuses = new float[0];
	private int mEdgeCount = 3;

	public RopeTubeRenderer(GameObject iObject, bool iIsUpdate)
	{
		mObject = iObject;
	}

	public void SetPointsAndRotations(Vector3[] iPoints, Quaternion[] iRotations)
	{
		mPoints = iPoints;
		mRotations = iRotations;
	}

	public void SetEdgeCount(int iEdgeCount)
	{
		mEdgeCount = iEdgeCount;
	}

	public void SetRadiuses(float[] iRadiuses)
	{
		mRadiuses = iRadiuses;
	}

	// A ring of edge-count vertices round each point, in the rotation's local YZ plane, joined
	// to the next ring by two triangles an edge.
	public void Update()
	{
		List<Vector3> aVertices = new List<Vector3>();
		List<int> aTriangles = new List<int>();
		for (int i = 0; i < mPoints.Length; i++)
		{
			for (int j = 0; j < mEdgeCount; j++)
			{
				double aAngle = 2.0 * Math.PI * j / mEdgeCount;
				Vector3 aOffset = mRotations[i] * new Vector3(0, (float)Math.Cos(aAngle), (float)Math.Sin(aAngle));
				aVertices.Add(mPoints[i] - mObject.transform.position + aOffset * mRadiuses[i]);
				if (i > 0)
				{
					int aNext = (j + 1) % mEdgeCount;
					int aRing = (i - 1) * mEdgeCount;
					aTriangles.AddRange(new[] { aRing + j, aRing + mEdgeCount + j, aRing + aNext, aRing + aNext, aRing + mEdgeCount + j, aRing + mEdgeCount + aNext });
				}
			}
		}
		MeshFilter aFilter = mObject.GetComponent<MeshFilter>() ?? mObject.AddComponent<MeshFilter>();
		aFilter.mesh.vertices = aVertices.ToArray();
		aFilter.mesh.triangles = aTriangles.ToArray();
	}
}
