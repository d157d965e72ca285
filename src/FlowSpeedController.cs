/*
 * Makes a FlowController's speed follow the game speed. Awake stores the authored speed as the
 * base and subscribes to speed-change events, Start applies it once, and OnDestroy unsubscribes.
 */
using UnityEngine;

public class FlowSpeedController : MonoBehaviour {
    private FlowController system;
    private float baseSpeed = 1.0f;

    private void Awake() {
        system = GetComponent<FlowController>();
        baseSpeed = system.speed;
        CGameManager.onGameSpeedChange += UpdateSpeed;
    }

    private void Start() {
        UpdateSpeed();
    }

    private void OnDestroy() {
        CGameManager.onGameSpeedChange -= UpdateSpeed;
    }

    // Update speed based on game speed property
    public void UpdateSpeed() {
        // The base speed is scaled by the game speed, or by 1 when no game exists. A paused game
        // (base 2 × 0) gives 0.0000001, so the speed stays positive.
        system.speed = Mathf.Max(0.0000001f, baseSpeed * (CGameManager.game != null ? CGameManager.game.ActualSpeed : 1));
    }
}
