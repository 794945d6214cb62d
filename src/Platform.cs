using UnityEngine;

/// <summary>
/// A piece of level, with its coins, obstacles or pick-ups as children, that a Section places at
/// one of its spawn points.
/// </summary>
public class Platform : MonoBehaviour
{
}
