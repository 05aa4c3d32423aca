/*
 * Shows the medal object matching the saved medal count after a 0.1 s delay; counts beyond the
 * list reuse the last medal with a number on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActivateMedal : MonoBehaviour
{
    public List<GameObject> Medals;
    public int MedalStart;
    DataScript data;

    private void Start()
    {
        data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();
        StartCoroutine(CoStart());
    }

    IEnumerator CoStart()
    {
        yield return new WaitForSeconds(0.1f);
        MedalStart = data.Medal;
        
        if (data.Medal < Medals.Count - 1)
        {
            Medals[data.Medal].SetActive(true);
        }
        else
        {
            Medals[Medals.Count-1].SetActive(true);
            // With 5 medals, Medal 4 shows the last medal labelled 1, and Medal 6 shows it
            // labelled 3.
            Medals[Medals.Count - 1].transform.GetChild(0).GetChild(0).GetComponent<Text>().text = (data.Medal - Medals.Count + 2).ToString();
        }
    }
}
