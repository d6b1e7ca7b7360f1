/*
 * Keeps the player sphere in step with the game through static flags and physics callbacks. Update
 * consumes resetPosition and placeSphere by starting a coroutine and clearing the flag, so each
 * setting runs once, and copies the road's colour every frame. ResetCoroutine explodes the sphere
 * and puts it back while play is paused, and SetLaunchPosition glides it to initialPosition before
 * releasing the follower. Trigger contacts raise score, coins or a free ride; during a free ride
 * the collider is a trigger, so obstacle hits no longer end the game.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Dreamteck.Splines;

/// <summary>
/// Handles the player's collisions, triggers, colour and positioning.
/// </summary>
public class Player_Detection : MonoBehaviour
{
    [Header(" First Movement Management ")]
    public Vector3 initialPosition;
    public float lerpTime;
    public static bool inPlace;
    public static bool placeSphere;
    public static bool resetPosition;

    [Header(" Road ")]
    private SplineComputer Road;

    [Header(" Particle System ")]
    public ParticleSystem ExplodePS;
    public AudioSource explodeSound;

    [Header(" Powerup Duration ")]
    public float duration;
    public GameObject FreeRideText;
    public GameObject Shield;

    /// <summary>
    /// Glow property that is always written on the player's material; the property read from the
    /// road is chosen in SetColor.
    /// </summary>
    private string colorOne = "_MKGlowColor";

    void Start()
    {
        Road = FindObjectOfType<SplineComputer>();
        Shield.SetActive(false);
    }

    void Update()
    {
        if (resetPosition)
        {
            ResetPosition();
            resetPosition = false;
        }
        if (placeSphere)
        {
            StartCoroutine("SetLaunchPosition");
            placeSphere = false;
        }
        SetColor();
    }

    void ResetPosition()
    {
        StartCoroutine("ResetCoroutine");
    }

    //Explodes the player and puts it back to its origin.
    IEnumerator ResetCoroutine()
    {
        Game_Controller.canPlay = false;
        explodeSound.Play();
        GetComponent<MeshRenderer>().enabled = false;
        ExplodePS.Play();
        // Waits for one run of the explosion before putting the sphere back at its local origin,
        // and canPlay stays false for that whole time.
        yield return new WaitForSeconds(ExplodePS.main.duration);
        transform.localPosition = Vector3.zero;
        GetComponent<MeshRenderer>().enabled = true;
        Game_Controller.canPlay = true;
        yield return null;
    }

    //Matches the player's glow colour with the road's colour.
    void SetColor()
    {
        // Tunnel_Color publishes which property holds its colour. The road is read through that
        // property only when it uses the classic material, and through the glow property
        // otherwise.
        if (!Tunnel_Color.classicMaterialStatic)
        {
            Color playerColor = GetComponent<MeshRenderer>().material.GetColor(colorOne);
            Color roadColor = Road.GetComponent<MeshRenderer>().material.GetColor(colorOne);
            if (playerColor != roadColor)
            {
                GetComponent<MeshRenderer>().material.SetColor(colorOne, roadColor);
            }
        }
        else
        {
            Color playerColor = GetComponent<MeshRenderer>().material.GetColor(colorOne);
            Color roadColor = Road.GetComponent<MeshRenderer>().material.GetColor(Tunnel_Color.colorPropertyStatic);
            if (playerColor != roadColor)
            {
                GetComponent<MeshRenderer>().material.SetColor(colorOne, roadColor);
            }
        }
    }

    //Moves the player smoothly to its launch position.
    IEnumerator SetLaunchPosition()
    {
        yield return new WaitForSeconds(1f);
        while (transform.localPosition != initialPosition)
        {
            // Each step covers the fraction lerpTime of the remaining gap, so lerpTime must be
            // above 0. With 0.1 and a start 1 unit away, the gap goes 1, 0.9, 0.81 and drops below
            // 0.01 after 44 steps.
            transform.localPosition = Vector3.Lerp(transform.localPosition, initialPosition, lerpTime);
            if (Vector3.Distance(transform.localPosition, initialPosition) < 0.01f)
            {
                // Snapping once within 0.01 makes the position equal initialPosition, which ends
                // the loop instead of letting it creep closer.
                transform.localPosition = initialPosition;
            }
            yield return new WaitForSeconds(0.005f);
        }
        // Set only after arrival, so following starts once the sphere is in place.
        Follower_Behavior.canFollow = true;
        inPlace = true;
        yield return null;
    }

    //Makes the player pass through obstacles for the powerup's duration, with a countdown at the end.
    IEnumerator FreeRideCoroutine()
    {
        // As a trigger, the sphere raises OnTriggerEnter instead of OnCollisionEnter, so obstacles
        // do not set gameoverTrigger.
        GetComponent<SphereCollider>().isTrigger = true;
        FreeRideText.SetActive(true);
        FreeRideText.GetComponent<Text>().text = "Free Ride !";
        Shield.SetActive(true);
        // The shield lasts duration + 1 seconds in all. With duration 10, the text shows for 7
        // seconds, then 3, 2, 1 and GO for one second each.
        yield return new WaitForSeconds(duration - 3f);
        FreeRideText.GetComponent<Text>().text = "3";
        yield return new WaitForSeconds(1f);
        FreeRideText.GetComponent<Text>().text = "2";
        yield return new WaitForSeconds(1f);
        FreeRideText.GetComponent<Text>().text = "1";
        yield return new WaitForSeconds(1f);
        FreeRideText.GetComponent<Text>().text = " GO ";
        yield return new WaitForSeconds(1f);
        FreeRideText.SetActive(false);
        Shield.SetActive(false);
        GetComponent<SphereCollider>().isTrigger = false;
        yield return null;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (Game_Controller.gameState == Game_Controller.GameState.GAME)
        {
            // Any collision counts as a hit during play; outside GAME, contacts are ignored.
            Game_Controller.gameoverTrigger = true;
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        // The tag checks are independent. Gates are left active, while coins and powerups are
        // deactivated once taken.
        if (collision.transform.tag == "Gate")
        {
            Game_Controller.SCORE++;
        }
        if (collision.transform.tag == "Coin")
        {
            Game_Controller.COINS++;
            Game_Controller.saveTrigger = true;
            collision.gameObject.SetActive(false);
        }
        if (collision.transform.tag == "Powerup")
        {
            // A second powerup restarts the free ride, so the first one cannot turn the shield off
            // early.
            StopCoroutine("FreeRideCoroutine");
            StartCoroutine("FreeRideCoroutine");
            collision.gameObject.SetActive(false);
        }
    }
}
