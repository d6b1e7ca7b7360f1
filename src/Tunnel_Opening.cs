using System.Collections;
using UnityEngine;
using Dreamteck.Splines;

/// <summary>
/// Opens the tube to a half tube once the score reaches a given value.
/// </summary>
public class Tunnel_Opening : MonoBehaviour
{
    [Header(" Road Opening Values ")]
    public int scoreToOpen;
    public float step;

    [Header(" Road ")]
    private TubeGenerator TG;

    [Header(" Sounds ")]
    public AudioSource OpeningSound;
    private bool openTrigger;
    private bool playSound;

    void Start()
    {
        TG = GetComponent<TubeGenerator>();
    }

    void Update()
    {
        // openTrigger makes it open only once per game; a new game's score clears it.
        if (Game_Controller.SCORE >= scoreToOpen && !openTrigger)
        {
            StartCoroutine("OpenTube");
            openTrigger = true;
        }
        else if (Game_Controller.SCORE < scoreToOpen && openTrigger)
        {
            // An opening cut short by game over must not go on in the new game.
            StopCoroutine("OpenTube");
            openTrigger = false;
        }
        if (Game_Controller.gameState != Game_Controller.GameState.GAME)
        {
            // Outside the game the tube is kept whole, even while the coroutine is still running.
            TG.integrity = 360f;
        }
        if (playSound)
        {
            OpeningSound.Play();
            playSound = false;
        }
    }

    IEnumerator OpenTube()
    {
        playSound = true;
        // Opening starts 3 seconds after the sound.
        yield return new WaitForSeconds(3f);
        // Can end slightly below 180 when step does not divide the difference evenly.
        while (TG.integrity > 180f)
        {
            TG.integrity -= step;
            yield return new WaitForSeconds(0.05f);
        }
        yield return null;
    }
}
