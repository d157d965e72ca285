using UnityEngine;

/// <summary>
/// Spins about world back at rotatationSpeed degrees per second.
/// </summary>
public class Rotate_Drone : MonoBehaviour {
    public float rotatationSpeed;

    private void Update()
    {
        transform.Rotate(Vector3.back, rotatationSpeed * Time.deltaTime, Space.World);
    }
}
