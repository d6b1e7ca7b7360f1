/*
 * Each frame gives this object's material the road's current glow color, writing it to both of its
 * glow properties only when it differs from what the material holds; which road property is read
 * depends on Tunnel_Color's static classic-material flag.
 */
using Dreamteck.Splines;
using UnityEngine;

public class Enemy_Color : MonoBehaviour
{

    [Header(" Road ")]
    SplineComputer Road;

    [Header(" Color Strings ")]
    string colorOne = "_MKGlowColor";
    string colorTwo = "_MKGlowTexColor";

    public static bool canChangeColor;

    // Start is called before the first frame update
    void Start()
    {
        // The road is the first SplineComputer found in the scene.
        Road = FindObjectOfType<SplineComputer>();
    }

    // Update is called once per frame
    void Update()
    {
        SetColor();
    }

    void SetColor(){

        // SET COLOR ONLY IF THERE IS A DIFFERENCE IN EACH COLOR
        if(!Tunnel_Color.classicMaterialStatic){
            Color currentCube = GetComponent<MeshRenderer>().material.GetColor(colorOne);
            Color currentTunnel = Road.GetComponent<MeshRenderer>().material.GetColor(colorOne);

            if(currentCube != Road.GetComponent<MeshRenderer>().material.GetColor(colorOne)){
                GetComponent<MeshRenderer>().material.SetColor(colorOne, currentTunnel);
                GetComponent<MeshRenderer>().material.SetColor(colorTwo, currentTunnel);
            }
        }
        else{
            Color currentCube = GetComponent<MeshRenderer>().material.GetColor(colorOne);
            // In classic mode the road is read through the property name Tunnel_Color supplies,
            // while this object is still written through its own two glow properties.
            Color currentTunnel = Road.GetComponent<MeshRenderer>().material.GetColor(Tunnel_Color.colorPropertyStatic);

            if(currentCube != Road.GetComponent<MeshRenderer>().material.GetColor(Tunnel_Color.colorPropertyStatic)){
                GetComponent<MeshRenderer>().material.SetColor(colorOne, currentTunnel);
                GetComponent<MeshRenderer>().material.SetColor(colorTwo, currentTunnel);
            }
        }
    }

}
