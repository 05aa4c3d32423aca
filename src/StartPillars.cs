using UnityEngine;

public class StartPillars : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // The start pillars appear only on level 0, the first floor of a run.
        if (PlayerPrefs.GetInt("Level") != 0)
            gameObject.SetActive(false);
    }
}
