using UnityEngine;

/// <summary>
/// The farm scene's camera mover between the farms; the farm scene holds a reference to it and
/// calls none of it.
/// </summary>
public class MoveCameraController : MonoBehaviour
{
}
