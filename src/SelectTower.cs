using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the root of the tower selection: eases the row of towers sideways until the chosen
/// tower (PlayerPrefs Tower) stands at the centre point. Held still while a finger is down
/// (moving), and does nothing while disabled.
/// </summary>
public class SelectTower : MonoBehaviour
{
    /// <summary>
    /// Indexed by the Tower pref; each must be a descendant of this object.
    /// </summary>
    public List<Transform> Towers;
    /// <summary>
    /// Where the chosen tower ends up; must not be under this object, or it would move along.
    /// </summary>
    public Transform center;
    public bool moving;
    Vector3 destination;

    void Start()
    {
        destination = transform.position;
        MOVECenter();
    }

    /// <summary>
    /// Takes the offset between the chosen tower and the centre now; the towers move with this
    /// object, so calling it again mid-way gives the same destination.
    /// </summary>
    public void MOVECenter()
    {
        Transform chosen = Towers[PlayerPrefs.GetInt("Tower")];
        destination = transform.position + new Vector3(center.position.x - chosen.position.x, 0, 0);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            moving = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            moving = false;
        }

        // Eases 10% of the remaining gap each frame, as the menu camera does.
        if (!moving && transform.position != destination)
        {
            transform.position = Vector3.Lerp(transform.position, destination, 0.1f);
        }
    }
}
