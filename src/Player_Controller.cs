using UnityEngine;

/// <summary>
/// Switches the player between the two sides of the road on tap.
/// </summary>
public class Player_Controller : MonoBehaviour
{
    [Header(" Sound ")]
    public AudioSource MoveSound;

    [Header(" Control Positions ")]
    [Range(1f, 5f)]
    public float moveCoefficient;

    [Header(" Animation Controller ")]
    private Animator thisAnimator;
    private bool isRight = true;
    private bool canMove = true;

    void Start()
    {
        thisAnimator = GetComponent<Animator>();
    }

    void Update()
    {
        if (Game_Controller.gameState == Game_Controller.GameState.GAME)
        {
            MovementControl();
        }
    }

    void MovementControl()
    {
        // A tap or the T key switches sides; a new tap is ignored until the animation event calls
        // CanMoveAgain.
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.T))
        {
            if (canMove)
            {
                if (isRight)
                {
                    // goRight is 2 to leave the right side and 1 to leave the left side.
                    thisAnimator.SetInteger("goRight", 2);
                    canMove = false;
                }
                else
                {
                    thisAnimator.SetInteger("goRight", 1);
                    canMove = false;
                }
                MoveSound.Play();
            }
        }
    }

    //Called by an animation event when the move animation has finished.
    void CanMoveAgain()
    {
        canMove = true;
        // The side only flips when the animation ends, so isRight always matches the finished
        // position.
        isRight = !isRight;
    }
}
