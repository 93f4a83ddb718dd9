// Stand-in for the studio framework's sound: says what it plays.
using UnityEngine;

public class ST_SoundManager : MonoBehaviour
{
	public void PlayBGM<T>(T iBGM)
	{
		Debug.Log("BGM: play " + iBGM);
	}

	public void StopBGM(float iFadeSeconds = 0.0f)
	{
		Debug.Log("BGM: stop, fading " + iFadeSeconds + " s");
	}

	public ST_Sound PlayGetSound<T>(T iSE)
	{
		Debug.Log("SE: play " + iSE);
		return new ST_Sound(iSE.ToString());
	}
}

public class ST_Sound
{
	private readonly string mName;

	public ST_Sound(string iName)
	{
		mName = iName;
	}

	public void SetVolume(float iVolume, float iFadeSeconds)
	{
		Debug.Log("SE: " + mName + " volume " + iVolume.ToString("0.####", System.Globalization.CultureInfo.InvariantCulture));
	}
}
