/*
 * Keeps one menu tab button in step with the MenuCamera on the root object. The button is
 * non-interactable while the camera's destination is this button's destination and settings are
 * closed, and interactable otherwise. The button's local y also shifts with how far the root is
 * from that destination horizontally.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonScale : MonoBehaviour
{
    public Transform destination;
    private MenuCamera cam;
    private Button button;
    private float IphoneXfix;
	void Start()
    {
        button = GetComponent<Button>();
        cam = transform.root.GetComponent<MenuCamera>();
        if (Screen.height /Screen.width > 1.7) //meaning if this is iphone X
        {
            IphoneXfix = -0.85f;
        }
        
    }
	

    void Update()
    {

        if (cam.destination == destination.position && button.interactable && cam.settingsActive == false)
        button.interactable = false;
        else if (cam.destination != destination.position || cam.settingsActive == true)
        {
            if (!button.interactable)
                button.interactable = true;
        }

        // At a horizontal offset of 3 this gives 0.1 and a scale of 0.9, so y = 0.9 - 6.6 = -5.7;
        // the clamp keeps y within 0.2 units.
        float scale = (destination.position.x - transform.root.position.x) / 30;
        scale = 1 - Mathf.Abs(scale);
        if (scale > 1.0f)
            scale = 1;
        else if (scale < 0.8f)
            scale = 0.8f;

        transform.localPosition = new Vector3(transform.localPosition.x, scale - 6.6f + IphoneXfix, 1);
    }
}
