/*
 * Plays a canvas's animation when the shared static flag is raised and the game state matches this
 * component's canvas name, which must be exactly MENU, PAUSE or GAMEOVER. The animation event at
 * the end clears the flag for every instance, so each raise plays through once.
 */
using UnityEngine;

/// <summary>
/// Plays the animation of a canvas when the game enters that canvas's state.
/// </summary>
[RequireComponent(typeof(Animator))]
public class UI_Animation_Trigger : MonoBehaviour
{
    [Header(" Animator ")]
    private Animator thisAnimator;

    [Header(" Static Trigger ")]
    public static bool animationTrigger;

    [Header(" Animation Canvas ")]
    public string canvas;

    void Start()
    {
        thisAnimator = GetComponent<Animator>();
    }

    void Update()
    {
        // In any other state, such as GAME, nothing happens and the flag stays raised until a
        // matching state comes.
        if (animationTrigger)
        {
            switch (Game_Controller.gameState)
            {
                case Game_Controller.GameState.MENU:
                    if (canvas == "MENU")
                    {
                        Animate();
                    }
                    break;
                case Game_Controller.GameState.PAUSE:
                    if (canvas == "PAUSE")
                    {
                        Animate();
                    }
                    break;
                case Game_Controller.GameState.GAMEOVER:
                    if (canvas == "GAMEOVER")
                    {
                        Animate();
                    }
                    break;
                default:
                    break;
            }
        }
    }

    void Animate()
    {
        // Set again every frame while the flag is up, and it stays true until StopAnimation clears
        // it.
        thisAnimator.SetBool("Animate", true);
    }

    //Called by an animation event at the end of the animation.
    void StopAnimation()
    {
        thisAnimator.SetBool("Animate", false);
        animationTrigger = false;
    }
}
