/*
 * While in GAME, eases the main camera's field of view each frame toward its starting value plus a
 * widening proportional to how far the sphere follower's speed exceeds its Follower_Behavior
 * minimum speed; other states leave it untouched.
 */
using Dreamteck.Splines;
using UnityEngine;

public class Camera_Management : MonoBehaviour
{
    [Header(" Follower ")]
    public SplineFollower SphereFollower;

    [Header(" Coef for FoV ")]
    public float fovCoef;
    public float lerpTime;

    float initialFoV;

    // Start is called before the first frame update
    void Start()
    {
        initialFoV = Camera.main.fieldOfView;
    }

    // Update is called once per frame
    void Update()
    {
        if(Game_Controller.gameState == Game_Controller.GameState.GAME){
            float fovPonderation;
            if(SphereFollower.followSpeed >= SphereFollower.GetComponent<Follower_Behavior>().minimumSpeed){
                // Example: initial 60, speed 20, minimum 10 and fovCoef 0.5 give a target of 65.
                fovPonderation = initialFoV + (SphereFollower.followSpeed - SphereFollower.GetComponent<Follower_Behavior>().minimumSpeed) * fovCoef;
            }else{
                fovPonderation = initialFoV;
            }
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, fovPonderation, lerpTime);
        }

    }
}
