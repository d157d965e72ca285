using UnityEngine;

/// <summary>
/// Spins about world up at rotatationSpeed degrees per second.
/// </summary>
public class Rotate : MonoBehaviour {
    public float rotatationSpeed;

    private void Update()
    {
        transform.Rotate(Vector3.up, rotatationSpeed * Time.deltaTime, Space.World);
    }
}
