using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour
{

    [Header("  Image to Fade")]
    public CanvasGroup imageToFade;

    [Header(" Fade Settings ")]
    public float step;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Game_Controller.gameState == Game_Controller.GameState.GAME){
            if(imageToFade.alpha >= 0){
                // The step is per frame and not scaled by deltaTime, so the fade still runs while
                // pause holds timeScale at 0.
                imageToFade.alpha -= step;
            }
        }
        else{
            // Every state other than GAME fades the group back in, pause included.
            if(imageToFade.alpha <= 1){
                imageToFade.alpha += step;
            }
        }
        
    }
}
