/*
 * Animates a UI line renderer as a jittering graph: each point's y eases toward its random
 * amplitude times the sine of its random frequency times x degrees, and every 90 frames new random
 * values are drawn and x restarts at 0.
 */
using UnityEngine;

public class Graph_Anim : MonoBehaviour
{

    [Header(" Values ")]
    public int minMagnitude;
    public int maxMagnitude;
    [Space(20f)]
    public float minFrequence;
    public float maxFrequence;

    [Header(" UI Line Renderer ")]
    UnityEngine.UI.Extensions.UILineRenderer thisLineRenderer;

    int[] magnitudes;
    float[] frequences;

    int x;

    // Start is called before the first frame update
    void Start()
    {
        thisLineRenderer = GetComponent<UnityEngine.UI.Extensions.UILineRenderer>();
        StoreInitialMagnitudes();
    }

    // Update is called once per frame
    void Update()
    {
        MovePoints();
    }

    void StoreInitialMagnitudes(){
        magnitudes = new int[thisLineRenderer.Points.Length];
        frequences = new float[thisLineRenderer.Points.Length];

        for(int i = 0; i < magnitudes.Length; i++){
            // Integer Random.Range excludes its upper bound, hence the +1 to allow maxMagnitude.
            magnitudes[i] = Random.Range(minMagnitude, maxMagnitude+1);
            frequences[i] = Random.Range(minFrequence, maxFrequence);
        }
    }

    void MovePoints(){

        for(int i = 0; i < thisLineRenderer.Points.Length; i++){
            // Example: amplitude 10, frequency 2 and x 45 give a target of 10 (sin 90°),
            // approached by 10% of the gap each frame.
            thisLineRenderer.Points[i].y = Mathf.Lerp(thisLineRenderer.Points[i].y, magnitudes[i] * Mathf.Sin((Mathf.PI/180f) * frequences[i] * x), 0.1f);
            thisLineRenderer.SetVerticesDirty();
        }

        x++;
        if(x%90 == 0){
            StoreInitialMagnitudes();
            x = 0;
        }
    }
}
