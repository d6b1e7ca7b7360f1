using UnityEngine;

/// <summary>
/// Places the road's coins: brings back the collected ones and puts each on a random side of the road.
/// </summary>
public class Coin_Placement : MonoBehaviour
{
    [Header(" Triggers ")]
    //! Set from outside to place the coins again on a new game.
    public static bool resetCoins;

    void Start()
    {
        PlaceCoins();
    }

    void Update()
    {
        if (resetCoins)
        {
            PlaceCoins();
            resetCoins = false;
        }
    }

    //Reactivates every coin and rotates it by +90 or -90, as the circles are rotated.
    void PlaceCoins()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Player_Detection deactivates a coin when it is collected.
            transform.GetChild(i).gameObject.SetActive(true);
            Vector3 angles = transform.GetChild(i).localEulerAngles;
            int roll = Random.Range(0, 2);
            if (roll == 0)
            {
                angles.z = 90f;
            }
            else
            {
                angles.z = -90f;
            }
            transform.GetChild(i).localEulerAngles = angles;
        }
    }
}
