using UnityEngine;

public class Lap_Management : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Needs a collider on one side set as a trigger; Follower_Behavior clears lapTrigger after
    /// resetting its window count.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        if(other.transform.tag == "LapTrigger")
        {
            Follower_Behavior.lapTrigger = true;
            Manage_Children_Objects.oneMoreLap = true;
            Debug.Log("We have hit the lap trigger");
        }
    }
}
