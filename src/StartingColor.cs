/*
 * Records the sprite's starting color in baseColor, when a SpriteRenderer is present.
 */
using UnityEngine;

public class StartingColor : MonoBehaviour
{

    // Use this for initialization
    public Color baseColor;
    void Start()
    {
        if (GetComponent<SpriteRenderer>() != null)
        baseColor = GetComponent<SpriteRenderer>().color;
    }
}
