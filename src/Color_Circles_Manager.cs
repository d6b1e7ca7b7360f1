using UnityEngine;

public class Color_Circles_Manager : MonoBehaviour
{
    [Header(" Colors ")]
    public Color [] Colors;

    // Start is called before the first frame update
    void Start()
    {
        SetChildrenColors();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void SetChildrenColors(){

        for(int i = 0; i < transform.childCount; i++){
            // The int overload excludes the upper bound, so every index can be picked; Colors must
            // not be empty.
            int randomColor =  Random.Range(0, Colors.Length);
            transform.GetChild(i).GetComponent<SpriteRenderer>().color = Colors[randomColor];
        }
    }
}
