/*
 * Steers a spline follower's speed by its nose direction, easing toward maximumSpeed when pointing
 * downward and toward minimumSpeed otherwise, and ties engine pitch to that speed. Static flags
 * raised elsewhere request a restart or a lap reset, each handled on the next Update. During play
 * it keeps the tube generator's clip range as a window centered on the follower, moved every 5% of
 * progress.
 */
using Dreamteck.Splines;
using UnityEngine;

public class Follower_Behavior : MonoBehaviour
{
    [Header(" Speed Management ")]
    [Range(5f, 25f)]
    public float minimumSpeed;
    [Range(5f, 45f)]
    public float maximumSpeed;
    [Range(0f, 1f)]
    public float lerpTime;
    public static bool canFollow;

    [Header(" Tube Generator ")]
    public TubeGenerator TG;

    SplineFollower SF;
    int k;

    [Header(" Sound ")]
    public AudioSource engineSound;
    public float pitchCoef;

    [Header(" Triggers ")]
    public static bool resetFollower = false;

    [Header(" Lap Management ")]
    public static bool lapTrigger;
    /// <summary>
    /// 0.2 shows 0.1 of the spline behind the follower and 0.1 ahead.
    /// </summary>
    float toShow = 0.2f;

    // Start is called before the first frame update
    void Start()
    {
        SF = GetComponent<SplineFollower>();
    }

    // Update is called once per frame
    void Update()
    {
        ManageSpeed();

        if(Game_Controller.gameState != Game_Controller.GameState.GAME)
        {
            engineSound.volume = 0.0f;
        }
        else
        {
            if(engineSound.volume < 0.9f)
                engineSound.volume = 0.9f;
            engineSound.pitch = SF.followSpeed * pitchCoef;
        }
            

        if(resetFollower){
            ResetFollower();
            resetFollower = false;
        }

        if(Game_Controller.gameState == Game_Controller.GameState.GAME)
            RoadShowingManagement();

    }

    void ManageSpeed(){

        //DIRECTION MANAGEMENT WITH VECTOR3 ANGLE
        if(Game_Controller.gameState == Game_Controller.GameState.GAME && canFollow){
            float angle = Vector3.Angle(Vector3.up, transform.forward);

            if(angle > 90f){
                // Example: lerpTime 0.5 and angle 135 move speed 0.375 of the way to maximumSpeed
                // this frame; at angle 0 speed holds.
                SF.followSpeed = Mathf.Lerp(SF.followSpeed, maximumSpeed, (lerpTime * angle) / 180f);
            }else if(angle <= 90f){
                SF.followSpeed = Mathf.Lerp(SF.followSpeed, minimumSpeed, (lerpTime * angle) / 180f);
            }
        }else if(Game_Controller.gameState != Game_Controller.GameState.GAME){
            // In GAME with canFollow false, speed is left unchanged.
            SF.followSpeed = 0f;
        }
    }

    void ResetFollower(){
        SF.Restart(0.002f);
        // Shows the road around the restart point at once instead of waiting for a 5% step.
        ForceShowRoad();
        k = 0;
    }

    void RoadShowingManagement(){

        // k counts steps handled; with k = 3 the window moves once percent passes 0.15.
        if(SF.result.percent / 0.05f > k)
        {
            //PREVENTING OUT OF RANGE VALUES
            if(SF.result.percent - (toShow / 2f) < 0d)
            {
                TG.SetClipRange(0d, SF.result.percent + (toShow / 2f));
            }
            else
            {
                TG.SetClipRange(SF.result.percent - (toShow / 2f), SF.result.percent + (toShow / 2f));
            }

            k++;
        }

        if(lapTrigger){
            if(k != 0){
                // Zeroing k lets the window follow again from the spline's start on the next lap.
                k = 0;
                Debug.Log(" Here ");
            }
            lapTrigger = false;
        }

    }

    void ForceShowRoad()
    {
        if(SF.result.percent - (toShow / 2f) < 0d)
        {
            TG.SetClipRange(0d, SF.result.percent + (toShow / 2f));
        }
        else
        {
            TG.SetClipRange(SF.result.percent - (toShow / 2f), SF.result.percent + (toShow / 2f));
        }
    }
}
