using UnityEngine;

/// <summary>
/// Fades the ambient sounds in outside of the game and out during the game.
/// </summary>
public class Sounds_Manager : MonoBehaviour
{
    [Header(" Sounds ")]
    public AudioSource Binary;
    public AudioSource Heartbeat;

    [Header(" Settings ")]
    public float lerpTime;

    void Update()
    {
        if (Game_Controller.gameState != Game_Controller.GameState.GAME)
        {
            // Volumes approach 1 and 0 by a fraction each frame, so they get close to the target
            // without necessarily reaching it.
            if (Binary.volume < 1f)
            {
                Binary.volume = Mathf.Lerp(Binary.volume, 1f, lerpTime);
                Heartbeat.volume = Mathf.Lerp(Heartbeat.volume, 1f, lerpTime);
            }
        }
        else if (Binary.volume > 0f)
        {
            Binary.volume = Mathf.Lerp(Binary.volume, 0f, lerpTime);
            Heartbeat.volume = Mathf.Lerp(Heartbeat.volume, 0f, lerpTime);
        }
    }
}
