using UnityEngine;

// 事故（地震など）の管理
public class AccidentController : MonoBehaviour
{
	// Set by the gameplay while an accident is under way.
	public bool isAccident;

	public bool HasAccident()
	{
		return isAccident;
	}
}
