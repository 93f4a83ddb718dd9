using UnityEngine;

/// <summary>
/// The climber; this component has no behaviour of its own.
/// </summary>
public class PlayerController : MonoBehaviour
{
}
