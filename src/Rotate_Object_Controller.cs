/*
 * Spins the road's objects by growing ObjectController.maxRotationOffset on z each frame while
 * enableRotation is set. Once the score passes scoreToEnableRotation, ManageRotation cycles a
 * timer between an on phase of durationON and an off phase of durationOFF. At the end of each off
 * phase, a coin flip either restarts rotation or waits another off phase. Falling back to the
 * threshold or reaching game over stops rotation and puts the offset back at 90 degrees on z.
 */
using UnityEngine;
using Dreamteck.Splines;

/// <summary>
/// Turns the rotation of the road's objects on and off once the score is high enough.
/// </summary>
public class Rotate_Object_Controller : MonoBehaviour
{
    [Header(" Rotation Speed ")]
    public bool enableRotation;
    public int scoreToEnableRotation;
    public float rotationSpeed;

    [Header(" Rolly Vortex options ")]
    public float durationON;
    public float durationOFF;
    private float thisTime;
    private bool canCountOFF;

    [Header(" Object Controller ")]
    private ObjectController OC;
    /// <summary>
    /// Starts true so the first cycle above the threshold begins with the on phase.
    /// </summary>
    private bool canCountON = true;

    void Start()
    {
        OC = GetComponent<ObjectController>();
    }

    void Update()
    {
        if (enableRotation)
        {
            Rotate();
        }
        ManageRotation();
    }

    //Alternates between rotating for durationON and pausing for durationOFF.
    void ManageRotation()
    {
        if (Game_Controller.SCORE > scoreToEnableRotation)
        {
            Debug.Log("Here");
            if (canCountON)
            {
                if (thisTime < durationON)
                {
                    thisTime += Time.deltaTime;
                    if (!enableRotation)
                    {
                        enableRotation = true;
                    }
                }
                else
                {
                    // End of the on phase. With durationON 5 and durationOFF 2, rotation runs
                    // about 5 seconds and then pauses for at least 2.
                    enableRotation = false;
                    canCountOFF = true;
                    canCountON = false;
                    thisTime = 0f;
                }
            }
            if (canCountOFF)
            {
                if (thisTime < durationOFF)
                {
                    thisTime += Time.deltaTime;
                }
                else
                {
                    // On 0, rotation resumes. On 1, thisTime restarts and another full off phase
                    // passes before the next flip.
                    int roll = Random.Range(0, 2);
                    if (roll == 0)
                    {
                        enableRotation = true;
                        thisTime = 0f;
                        canCountON = true;
                        canCountOFF = false;
                    }
                    else
                    {
                        thisTime = 0f;
                    }
                }
            }
        }
        else if (Game_Controller.SCORE <= scoreToEnableRotation && enableRotation)
        {
            enableRotation = false;
            OC.maxRotationOffset = new Vector3(0f, 0f, 90f);
        }

        if (Game_Controller.gameState == Game_Controller.GameState.GAMEOVER)
        {
            enableRotation = false;
            OC.maxRotationOffset = new Vector3(0f, 0f, 90f);
            // Clearing the timer and phase flags here makes the next game start with a fresh on
            // phase.
            thisTime = 0f;
            canCountON = true;
            canCountOFF = false;
        }
    }

    void Rotate()
    {
        if (Game_Controller.gameState == Game_Controller.GameState.GAME)
        {
            // Added once per frame and not scaled by Time.deltaTime, so the spin rate follows the
            // frame rate.
            OC.maxRotationOffset += new Vector3(0f, 0f, rotationSpeed);
        }
    }
}
