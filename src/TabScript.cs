/*
 * Tab button handler: every panel is hidden and every tab button is made interactable at y 2.94.
 * This tab then becomes non-interactable and is drawn lower and in front at z -11. Panel tab is
 * shown and handed to the menu camera with max as its Y limit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TabScript : MonoBehaviour
{
    public List<GameObject> TabSelect;
    public List<GameObject> Tabs;

    public float max;
    MenuCamera cam;
    // Use this for initialization
    void Start()
    {
        cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<MenuCamera>();
    }

    public void Tab(int tab)
    {
        for(int i = 0; i< TabSelect.Count;i++)
        {
            TabSelect[i].SetActive(false);
        }

        for (int i = 0; i < Tabs.Count; i++)
        {
            Tabs[i].GetComponent<Button>().interactable = true;
            Tabs[i].transform.localPosition = new Vector3(Tabs[i].transform.localPosition.x, 2.94f, 0.9f);
        }

        GetComponent<Button>().interactable = false;
        transform.localPosition = new Vector3(transform.localPosition.x, 2.853f, -11);
        TabSelect[tab].SetActive(true);
        // The camera fields are set to the shown panel, so scrolling follows the selected tab.
        cam.SelectChara = TabSelect[tab];
        cam.Select = TabSelect[tab];
        cam.selectYMax = max;
        cam.YmaxCharaScreen = max;
    }
}
