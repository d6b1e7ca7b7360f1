using UnityEngine;

/// <summary>
/// Rotates the object every frame while the game is running.
/// </summary>
public class Rotate : MonoBehaviour
{
    [Header(" Rotation Angles ")]
    public new bool enabled;
    public Vector3 Angles;

    void Update()
    {
        if (enabled && Game_Controller.gameState == Game_Controller.GameState.GAME)
        {
            // Rotates by Angles each frame, so the speed depends on the frame rate.
            transform.Rotate(Angles);
        }
    }
}
