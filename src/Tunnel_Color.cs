/*
 * Every changeColorAfter seconds, picks a random entry of LerpColors and blends the tunnel
 * material's colour toward it in a coroutine. colorChanged stops the timer while a blend runs, and
 * Enemy_Color.canChangeColor is true for exactly the span of the blend. Start publishes the colour
 * property name through static fields so Player_Detection can read the same colour.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Periodically blends the tunnel's colour to a random colour.
/// </summary>
public class Tunnel_Color : MonoBehaviour
{
    [Header(" Colors ")]
    public Color[] LerpColors;
    public bool classicMaterial;
    private MeshRenderer thisMR;
    private Material thisMat;
    private string colorProperty;
    public static bool classicMaterialStatic;
    public static string colorPropertyStatic;

    [Header(" Time Management ")]
    public float changeColorAfter;
    private float thisTime;
    private bool colorChanged = true;

    void Start()
    {
        thisMR = GetComponent<MeshRenderer>();
        thisMat = thisMR.material;
        if (classicMaterial)
        {
            colorProperty = "_Color";
        }
        else
        {
            colorProperty = "_MKGlowColor";
        }
        classicMaterialStatic = classicMaterial;
        colorPropertyStatic = colorProperty;
    }

    void Update()
    {
        if (colorChanged)
        {
            if (thisTime >= changeColorAfter)
            {
                colorChanged = false;
                thisTime = 0f;
                // The upper bound is exclusive, so any entry can be chosen, and LerpColors needs
                // at least one entry.
                int colorIndex = Random.Range(0, LerpColors.Length);
                StartCoroutine(LerpColor(colorIndex));
                Enemy_Color.canChangeColor = true;
            }
            else
            {
                thisTime += Time.deltaTime;
            }
        }
    }

    IEnumerator LerpColor(int colorIndex)
    {
        while (!IsColorChanged(LerpColors[colorIndex]))
        {
            // Moves 10% of the remaining gap every 0.05 seconds. A channel 1 apart needs 44 steps,
            // at least 2.2 seconds, to come within the 0.01 tolerance.
            thisMat.SetColor(colorProperty, Color.Lerp(thisMat.GetColor(colorProperty), LerpColors[colorIndex], 0.1f));
            yield return new WaitForSeconds(0.05f);
        }
        // Sets the exact target once close, since the blend only approaches it.
        thisMat.SetColor(colorProperty, LerpColors[colorIndex]);
        colorChanged = true;
        Enemy_Color.canChangeColor = false;
        yield return null;
    }

    //Returns true when the material's colour is close enough to the target colour.
    bool IsColorChanged(Color c)
    {
        float tolerance = 0.01f;
        // Only red, green and blue are compared; alpha is not checked.
        if (Mathf.Abs(c.r - thisMat.GetColor(colorProperty).r) < tolerance)
        {
            if (Mathf.Abs(c.g - thisMat.GetColor(colorProperty).g) < tolerance)
            {
                if (Mathf.Abs(c.b - thisMat.GetColor(colorProperty).b) < tolerance)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
