using UnityEngine;

/// <summary>
/// Test UI class
/// </summary>
public class TestUI : MonoBehaviour
{
}
