// Stand-in for the Unity engine: vectors, rotations, colours and the math helpers.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float iX, float iY)
		{
			x = iX;
			y = iY;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float iX, float iY, float iZ)
		{
			x = iX;
			y = iY;
			z = iZ;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }

		/// <summary>
		/// Any index other than 0 or 1 gives z here, and there is no setter; Unity throws
		/// IndexOutOfRangeException outside 0 to 2 and lets components be set by index.
		/// </summary>
		public float this[int iIndex]
		{
			get { return iIndex == 0 ? x : iIndex == 1 ? y : z; }
		}

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float aLength = magnitude; return aLength > 1e-5f ? this / aLength : zero; } }

		public void Normalize()
		{
			this = normalized;
		}

		public static Vector3 Cross(Vector3 iA, Vector3 iB)
		{
			return new Vector3(iA.y * iB.z - iA.z * iB.y, iA.z * iB.x - iA.x * iB.z, iA.x * iB.y - iA.y * iB.x);
		}

		public static Vector3 Lerp(Vector3 iA, Vector3 iB, float iT)
		{
			return iA + (iB - iA) * Mathf.Clamp01(iT);
		}

		public static float Distance(Vector3 iA, Vector3 iB)
		{
			return (iA - iB).magnitude;
		}

		public static Vector3 operator +(Vector3 iA, Vector3 iB) { return new Vector3(iA.x + iB.x, iA.y + iB.y, iA.z + iB.z); }
		public static Vector3 operator -(Vector3 iA, Vector3 iB) { return new Vector3(iA.x - iB.x, iA.y - iB.y, iA.z - iB.z); }
		public static Vector3 operator -(Vector3 iA) { return new Vector3(-iA.x, -iA.y, -iA.z); }
		public static Vector3 operator *(Vector3 iA, float iB) { return new Vector3(iA.x * iB, iA.y * iB, iA.z * iB); }
		public static Vector3 operator *(float iA, Vector3 iB) { return iB * iA; }
		public static Vector3 operator /(Vector3 iA, float iB) { return new Vector3(iA.x / iB, iA.y / iB, iA.z / iB); }

		// Equal when closer than 1e-5, as in Unity.
		public static bool operator ==(Vector3 iA, Vector3 iB) { return (iA - iB).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 iA, Vector3 iB) { return !(iA == iB); }

		public override bool Equals(object iOther)
		{
			return iOther is Vector3 && this == (Vector3)iOther;
		}

		/// <summary>
		/// Every vector hashes to 0 in this stub, unlike Unity, which hashes from the components;
		/// all vectors share one bucket in hashed collections.
		/// </summary>
		public override int GetHashCode()
		{
			return 0;
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float iX, float iY, float iZ, float iW)
		{
			x = iX;
			y = iY;
			z = iZ;
			w = iW;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion LookRotation(Vector3 iForward)
		{
			return LookRotation(iForward, Vector3.up);
		}

		// The rotation that turns +Z to iForward with +Y as near iUp as it can.
		public static Quaternion LookRotation(Vector3 iForward, Vector3 iUp)
		{
			if (iForward.sqrMagnitude < 1e-10f)
			{
				return identity;
			}
			Vector3 aZ = iForward.normalized;
			Vector3 aX = Vector3.Cross(iUp, aZ);
			if (aX.sqrMagnitude < 1e-10f)
			{
				aX = Vector3.Cross(Math.Abs(aZ.x) < 0.9f ? Vector3.right : Vector3.up, aZ);
			}
			aX.Normalize();
			Vector3 aY = Vector3.Cross(aZ, aX);
			System.Numerics.Quaternion aRotation = System.Numerics.Quaternion.CreateFromRotationMatrix(new System.Numerics.Matrix4x4(
				aX.x, aX.y, aX.z, 0, aY.x, aY.y, aY.z, 0, aZ.x, aZ.y, aZ.z, 0, 0, 0, 0, 1));
			return new Quaternion(aRotation.X, aRotation.Y, aRotation.Z, aRotation.W);
		}

		public void SetLookRotation(Vector3 iView, Vector3 iUp)
		{
			this = LookRotation(iView, iUp);
		}

		public static Vector3 operator *(Quaternion iRotation, Vector3 iPoint)
		{
			System.Numerics.Vector3 aPoint = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(iPoint.x, iPoint.y, iPoint.z),
				new System.Numerics.Quaternion(iRotation.x, iRotation.y, iRotation.z, iRotation.w));
			return new Vector3(aPoint.X, aPoint.Y, aPoint.Z);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float iR, float iG, float iB, float iA = 1.0f)
		{
			r = iR;
			g = iG;
			b = iB;
			a = iA;
		}
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static float Max(float iA, float iB)
		{
			return Math.Max(iA, iB);
		}

		public static float Clamp01(float iValue)
		{
			return Math.Min(Math.Max(iValue, 0.0f), 1.0f);
		}
	}

	public static class Random
	{
		private static readonly System.Random sRandom = new System.Random();

		/// <summary>
		/// The result can reach iMin but never iMax here, since NextDouble stays below 1; Unity's
		/// float Range can return either end.
		/// </summary>
		public static float Range(float iMin, float iMax)
		{
			return iMin + (iMax - iMin) * (float)sRandom.NextDouble();
		}
	}
}
