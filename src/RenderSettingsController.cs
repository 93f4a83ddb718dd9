/*
 * Applies the scene lighting, fog and skybox values set on this component while the object exists,
 * and puts back the previous global RenderSettings when it is destroyed. Awake stores the current
 * values in the private copies before it overwrites them. OnDestroy writes those copies back.
 */
using UnityEngine;

public class RenderSettingsController : MonoBehaviour
{
	public bool				Fog;
	public FogMode			FogMode;
	public Color			FogColor;
	public float			FogDensity;
	public float			FogStartDistance;
	public float			FogEndDistance;
	public Color			AmbientLight;
	public float			HaloStrength;
	public float			FlareStrength;
	public float			FlareFadeSpeed;
	public Material			Skybox;
	/// <summary>
	/// Values that were in effect before Awake. OnDestroy restores them.
	/// </summary>
	private bool			mFog;
	private FogMode			mFogMode;
	private Color			mFogColor;
	private float			mFogDensity;
	private float			mFogStartDistance;
	private float			mFogEndDistance;
	private Color			mAmbientLight;
	private float			mHaloStrength;
	private float			mFlareStrength;
	private float			mFlareFadeSpeed;
	private Material		mSkybox;

    private void Awake()
	{
		mFog				= RenderSettings.fog;
		mFogMode			= RenderSettings.fogMode;
		mFogColor			= RenderSettings.fogColor;
		mFogDensity			= RenderSettings.fogDensity;
		mFogStartDistance	= RenderSettings.fogStartDistance;
		mFogEndDistance		= RenderSettings.fogEndDistance;
		mAmbientLight		= RenderSettings.ambientLight;
		mHaloStrength		= RenderSettings.haloStrength;
		mFlareStrength		= RenderSettings.flareStrength;
		mFlareFadeSpeed		= RenderSettings.flareFadeSpeed;
		mSkybox				= RenderSettings.skybox;
		
		// The snapshot above must come first, or OnDestroy would restore this component's own
		// values.
		RenderSettings.fog				= Fog;
		RenderSettings.fogMode			= FogMode;
		RenderSettings.fogColor			= FogColor;
		RenderSettings.fogDensity		= FogDensity;
		RenderSettings.fogStartDistance	= FogStartDistance;
		RenderSettings.fogEndDistance	= FogEndDistance;
		RenderSettings.ambientLight		= AmbientLight;
		RenderSettings.haloStrength		= HaloStrength;
		RenderSettings.flareStrength	= FlareStrength;
		RenderSettings.flareFadeSpeed	= FlareFadeSpeed;
		RenderSettings.skybox			= Skybox;
    }

    private void OnDestroy()
    {
		// If two of these components overlap, destroy order matters. If A saves S0, then B saves
		// A's values, and A is destroyed first, S0 is restored while B is still alive.
		RenderSettings.fog				= mFog;
		RenderSettings.fogMode			= mFogMode;
		RenderSettings.fogColor			= mFogColor;
		RenderSettings.fogDensity		= mFogDensity;
		RenderSettings.fogStartDistance	= mFogStartDistance;
		RenderSettings.fogEndDistance	= mFogEndDistance;
		RenderSettings.ambientLight		= mAmbientLight;
		RenderSettings.haloStrength		= mHaloStrength;
		RenderSettings.flareStrength	= mFlareStrength;
		RenderSettings.flareFadeSpeed	= mFlareFadeSpeed;
		RenderSettings.skybox			= mSkybox;
    }
}
