/*
 * Arranges the child circles of this object along the road. Start disables the listed circles,
 * optionally deactivates a random half, then numbers the visible ones and gives each a random ±90°
 * z rotation. Update watches two static flags set by other scripts. resetRotations rebuilds
 * rotations, disabling and numbering from scratch, while oneMoreLap carries the numbering on for
 * another lap and is blocked from repeating for 30 seconds. The number field is a running counter
 * shared by both numbering methods, so resetting it or not decides whether labels restart at 1 or
 * continue.
 */
using System.Collections;
using UnityEngine;
using Dreamteck.Splines;

/// <summary>
/// Manages the circles placed along the road: numbering, rotation, disabling and laps.
/// </summary>
public class Manage_Children_Objects : MonoBehaviour
{
    [Header(" Object Controller ")]
    private ObjectController OC;
    //! Set from outside to rebuild rotations and numbering.
    public static bool resetRotations;

    [Header(" Circles to Disable ")]
    [Tooltip("In Edit mode, the numbers are not set correctly to see the index of the circles to disable")]
    public bool editMode;
    public bool randomDisableCircles;
    //! One-based indexes of the circles to disable.
    public int[] indexesToDisable;

    [Header(" Rotation Management ")]
    private bool side;

    [Header(" Partial Enable Management ")]
    private float k;

    [Header(" Triggers ")]
    public static bool oneMoreLap;
    private bool lapAdded;
    private int lapCount;

    [Header(" Children Text Management ")]
    private int number = 1;

    void Start()
    {
        OC = GetComponent<ObjectController>();
        DisableCircles();
        if (randomDisableCircles)
        {
            RandomDisable();
        }
        // Numbering comes after disabling because, outside edit mode, it skips circles that are
        // inactive or whose renderer is off.
        SetChildrenNumbers();
        SetChildrenRotation();
        PartiallyEnableChildren();
    }

    void Update()
    {
        if (Game_Controller.gameState == Game_Controller.GameState.GAME)
        {
            PartiallyEnableChildren();
        }

        if (resetRotations)
        {
            SetChildrenRotation();
            if (randomDisableCircles)
            {
                // RandomDisable only deactivates, so without reactivating everything first each
                // reset would add to the previous random gaps instead of drawing a new set.
                EnableAllCircles();
            }
            DisableCircles();
            if (randomDisableCircles)
            {
                RandomDisable();
            }
            number = 1;
            SetChildrenNumbers();
            k = 0f;
            lapCount = 0;
            resetRotations = false;
        }

        if (oneMoreLap && !lapAdded)
        {
            // Marked before the work, so a flag raised again within 30 seconds is not cleared
            // here; it stays pending and fires once LapNotAdded clears lapAdded.
            lapAdded = true;
            Debug.Log("One More Lap");
            // number is not reset first, so with 20 visible circles the first pass reads 1 to 20
            // and this pass writes 21 to 40 over the same circles.
            SetLapChildrenNumbers();
            k = 0f;
            lapCount++;
            oneMoreLap = false;
            StartCoroutine("LapNotAdded");
        }
    }

    //Allows a new lap to be added again after some time.
    IEnumerator LapNotAdded()
    {
        yield return new WaitForSeconds(30f);
        lapAdded = false;
        Debug.Log("Lap not added coroutine");
        yield return null;
    }

    void PartiallyEnableChildren()
    {
        for (int i = 0; i < 0; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    //Enables the children in blocks depending on the score.
    void PartiallyEnableChildren2()
    {
        int blockSize = 15;
        float score = Game_Controller.SCORE;
        if (score >= 600f)
        {
            score -= lapCount * 600;
        }
        Debug.Log(score + " is the float Score");

        if (k == 0f)
        {
            k++;
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            int end = (int)k * blockSize + 5;
            if (end > transform.childCount)
            {
                end = transform.childCount;
            }
            for (int i = ((int)k - 1) * blockSize; i < end; i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }

        if (score / (k * blockSize) >= 1f)
        {
            k++;
            int end = (int)k * blockSize + 5;
            if (end > transform.childCount)
            {
                end = transform.childCount;
            }
            for (int i = ((int)k - 1) * blockSize; i < end; i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        DisableCircles();
    }

    //Hides and removes collisions of the circles listed in indexesToDisable.
    void DisableCircles()
    {
        for (int i = 0; i < indexesToDisable.Length; i++)
        {
            // An entry of 3 selects child index 2, so each entry must lie between 1 and the child
            // count for GetChild to find a circle.
            Transform circle = transform.GetChild(indexesToDisable[i] - 1);
            // Child 0 holds the circle mesh and collider, its own child 0 holds the renderer of
            // the number text, and child 1 holds a box collider. All four are switched off while
            // the GameObject stays active.
            circle.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
            circle.GetChild(0).GetComponent<MeshCollider>().enabled = false;
            circle.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().enabled = false;
            circle.GetChild(1).GetComponent<BoxCollider>().enabled = false;
        }
    }

    void EnableAllCircles()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeSelf)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    //Deactivates each circle with a 50% chance.
    void RandomDisable()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // The integer Random.Range excludes its upper bound, so roll is 0 or 1 and each circle
            // is deactivated with even odds.
            int roll = Random.Range(0, 2);
            if (roll == 0)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    void SetChildrenNumbers()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // In edit mode every child is labelled, so child i reads i + 1 when number starts at
            // 1, which matches the one-based indexesToDisable.
            if (editMode)
            {
                transform.GetChild(i).GetChild(0).GetChild(0).GetComponent<TextMesh>().text = string.Empty + number;
                number++;
            }
            else if (transform.GetChild(i).gameObject.activeSelf && transform.GetChild(i).GetChild(0).GetComponent<MeshRenderer>().enabled)
            {
                // Only circles that are active and have a visible mesh get a label, so numbers
                // stay consecutive: with the third of five children disabled, they read 1, 2,
                // none, 3, 4.
                transform.GetChild(i).GetChild(0).GetChild(0).GetComponent<TextMesh>().text = string.Empty + number;
                number++;
            }
        }
    }

    void SetLapChildrenNumbers()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (editMode)
            {
                transform.GetChild(i).GetChild(0).GetChild(0).GetComponent<TextMesh>().text = string.Empty + number;
                number++;
            }
            else if (transform.GetChild(i).gameObject.activeSelf && transform.GetChild(i).GetChild(0).GetComponent<MeshRenderer>().enabled)
            {
                transform.GetChild(i).GetChild(0).GetChild(0).GetComponent<TextMesh>().text = string.Empty + number;
                number++;
            }
        }
    }

    //Randomly rotates each child by +90 or -90, never allowing four in a row on the same side.
    void SetChildrenRotation()
    {
        float[] lastRotations = new float[3];
        int count = 0;
        for (int i = 0; i < OC.transform.childCount; i++)
        {
            Vector3 angles = OC.transform.GetChild(i).localEulerAngles;
            int roll = Random.Range(0, 2);
            if (roll == 0)
            {
                angles.z = 90f;
            }
            else
            {
                angles.z = -90f;
            }

            // The check runs whenever three values are stored, that is for children 3, 6, 9 and so
            // on, each compared with the three before it. If all four match, the new one is
            // flipped, so 90, 90, 90 followed by a rolled 90 becomes -90.
            if (count == 3)
            {
                if (lastRotations[0] == lastRotations[1] && lastRotations[1] == lastRotations[2] && lastRotations[2] == angles.z)
                {
                    angles.z = angles.z * -1f;
                }
                // The buffer refills from slot 0, starting with this child's final angle, so the
                // next check's window begins at this child.
                count = 0;
            }
            lastRotations[count++] = angles.z;
            OC.transform.GetChild(i).localEulerAngles = angles;
        }
    }
}
