using UnityEngine;

/// <summary>
/// Marks a pick-up; its tag names the power-up slot that PowerUpDetector turns on.
/// </summary>
public class Powerup : MonoBehaviour
{
}
