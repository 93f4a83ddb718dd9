// Stand-in for the Unity engine: renderers, meshes, cameras, animators and the render settings.
namespace UnityEngine
{
	public class Material : Object
	{
		public Vector2 mainTextureScale = new Vector2(1, 1);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
		public bool useLightProbes;
		public Material sharedMaterial = new Material();
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class Camera : Behaviour
	{
		// The camera that is rendering now, during OnWillRenderObject.
		public static Camera current { get; internal set; }
	}

	public class Animator : Behaviour
	{
		public void Play(string iStateName)
		{
			// Only logs the state name; Unity's Animator would change to that state.
			Debug.Log("Animator " + name + " plays " + iStateName);
		}
	}

	public enum FogMode
	{
		Linear = 1,
		Exponential = 2,
		ExponentialSquared = 3,
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static Color fogColor;
		public static float fogDensity;
		public static float fogStartDistance;
		public static float fogEndDistance = 300.0f;
		public static Color ambientLight;
		public static float haloStrength;
		public static float flareStrength;
		public static float flareFadeSpeed;
		public static Material skybox;
	}

	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float iTime, float iValue)
		{
			time = iTime;
			value = iValue;
		}
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] iKeys)
		{
			keys = iKeys;
		}
	}
}
