/*
 * Holds lists of character objects and of sword and shield sprites; enabling it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class marker : MonoBehaviour
{
    public List<GameObject> CharactersChild;

    public List<Sprite> swords;
    public List<Sprite> shields;

    void OnEnable()
    {
    }

   
}
