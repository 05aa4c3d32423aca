/*
 * Builds the vertical floor map shown between levels. The tower's background, foreground and
 * clouds are chosen by the saved Tower index, and the floor count comes from NumberFloors. Floor
 * and label objects are stacked one unit apart under UIFloor, each label showing the tower digit
 * and a floor number made of digit sprites. The window starts at the last multiple of 8 at or
 * below the level. Two coroutines then set targets that Update eases toward: the marker climbs one
 * floor, and at every eighth level the column scrolls down by 8.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TowerMap : MonoBehaviour {

    public GameObject floorObj, finalFloor, pathObj, UIFloor, marker, Background ;
    public List<GameObject> Clouds, Backgrounds, Foregrounds;
    public List<Sprite> numbers;

    public float minDist;
    bool middle;
    /// <summary>
    /// Multiple of 8 used as the label offset; it stays 0 below level 8.
    /// </summary>
    int pallier;
    /// <summary>
    /// A nonzero inspector value overrides the saved Level.
    /// </summary>
    public int lvl;

    int numberFloors;

    Vector3 markerTarget, uiFloorTarget;

    AudioSource audioSource;
    
	// Use this for initialization
	void Start () {
        audioSource = GetComponent<AudioSource>();
        StartCoroutine(CoStart());
       
    }

    IEnumerator CoStart()
    {
        if (lvl == 0)
        {
            lvl = PlayerPrefs.GetInt("Level");
        }
        if (PlayerPrefs.GetInt("NumberFloors") ==-1)
        {
            // An infinite tower always shows ten floors above the current level.
            numberFloors = lvl + 10;
        }
        else
        {
            numberFloors = PlayerPrefs.GetInt("NumberFloors");
        }

        Backgrounds[PlayerPrefs.GetInt("Tower")].gameObject.SetActive(true);
        Foregrounds[PlayerPrefs.GetInt("Tower")].gameObject.SetActive(true);
        Clouds[PlayerPrefs.GetInt("Tower")].gameObject.SetActive(true);

        Background = Backgrounds[PlayerPrefs.GetInt("Tower")].gameObject;

        // numbers holds digit sprites; entry Tower + 1 is the tower digit on label child 1,
        // children 2 and 3 take the tens and units.
        pathObj.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = numbers[PlayerPrefs.GetInt("Tower") + 1];

        if (lvl > 8)
        {
            Background.SetActive(false);
        }

        // A level past the last floor hides the whole map.
        if (lvl > numberFloors)
        {
            gameObject.SetActive(false);
        }
        else
        {
           
            if (lvl >= 8)
            {
                
                // lvl / 8 is integer division, so Floor changes nothing; lvl 19 gives pallier 16.
                pallier = (int)(Mathf.Floor(lvl/8) * 8);

                // Exactly on a multiple of 8 the base label reads pallier - 7, because the column
                // will scroll down 8. With lvl 24 it reads 17: numbers[1] on child 2 and
                // numbers[7] on the now active child 3.
                if (lvl == pallier)
                {
                    pathObj.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = numbers[PlayerPrefs.GetInt("Tower") + 1];

                    if ((1 + pallier - 8) > 9)
                    {
                        pathObj.transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = numbers[(int)Mathf.Floor((1 + pallier - 8) / 10)];
                        pathObj.transform.GetChild(3).gameObject.SetActive(true);
                        pathObj.transform.GetChild(3).GetComponent<SpriteRenderer>().sprite = numbers[(1 + pallier - 8) % 10];
                    }
                    else
                    {
                        pathObj.transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = numbers[(1 + pallier - 8) % 10];
                    }
                }

                else if (lvl > 8)
                {
                    // Between multiples the base label reads pallier + 1; lvl 19 gives 17.
                    pathObj.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = numbers[PlayerPrefs.GetInt("Tower") + 1];


                    if (1 + pallier > 9)
                    {
                        pathObj.transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = numbers[(int)Mathf.Floor((1 + pallier) / 10)];
                        pathObj.transform.GetChild(3).gameObject.SetActive(true);
                        pathObj.transform.GetChild(3).GetComponent<SpriteRenderer>().sprite = numbers[(1 + pallier) % 10];
                    }
                    else
                    {
                        pathObj.transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = numbers[(1 + pallier) % 10];
                    }
                }

                // Two floors are added below the base, labelled previousPallier + 1 - i; lvl 16
                // gives 8 and 7.
                if (lvl == pallier && lvl > 8)
                {
                    int previousPallier = pallier - 8;

                    for (int i = 1; i < 3; i++)
                    {

                        GameObject floor =   Instantiate(floorObj, transform.position, Quaternion.identity, UIFloor.transform);
                        floor.transform.localPosition = new Vector3(0, -1 * i, i);

                       GameObject path =  Instantiate(pathObj, transform.position, Quaternion.identity, UIFloor.transform);
                        path.transform.localPosition = new Vector3(0, -1 * i,  i / 1000f);
                        path.transform.GetChild(0).localPosition = new Vector3(path.transform.GetChild(0).localPosition.x, path.transform.GetChild(0).localPosition.y, -i);

                        path.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = numbers[PlayerPrefs.GetInt("Tower") + 1];

                        if ((-i + 1 + previousPallier) > 9)
                        {
                            path.transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = numbers[(int)Mathf.Floor((-i + 1 + previousPallier) / 10)];
                            path.transform.GetChild(3).gameObject.SetActive(true);
                            path.transform.GetChild(3).GetComponent<SpriteRenderer>().sprite = numbers[(-i + 1 + previousPallier) % 10];
                        }
                        else
                        {
                            path.transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = numbers[(-i + 1 + previousPallier) % 10];
                        }
                    }
                }
               else if (lvl == 8)
                {
                    pallier = (int)(Mathf.Floor(lvl / 8) * 8);                 
                }
               else
                {

                    // Between multiples the two lower floors read pallier + 1 - i; lvl 19 gives 16
                    // and 15.
                    pallier = (int)(Mathf.Floor(lvl / 8) * 8);

                    for (int i = 1; i < 3; i++)
                    {

                        GameObject floor = Instantiate(floorObj, transform.position, Quaternion.identity, UIFloor.transform);
                        floor.transform.localPosition = new Vector3(0, 0 - 1 * i, i);

                        GameObject path = Instantiate(pathObj, transform.position, Quaternion.identity, UIFloor.transform);
                        path.transform.localPosition = new Vector3(0, 0 - 1 * i, 0);
                        path.transform.GetChild(0).localPosition = new Vector3(path.transform.GetChild(0).localPosition.x, path.transform.GetChild(0).localPosition.y, -i);

                        path.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = numbers[PlayerPrefs.GetInt("Tower") + 1];


                        if ((-i + 1 + pallier) > 9)
                        {
                            path.transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = numbers[(int)Mathf.Floor((-i + 1 + pallier) / 10)];
                            path.transform.GetChild(3).gameObject.SetActive(true);
                            path.transform.GetChild(3).GetComponent<SpriteRenderer>().sprite = numbers[(-i + 1 + pallier) % 10];
                        }
                        else
                        {
                            path.transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = numbers[(-i + 1 + pallier) % 10];
                        }
                    }


                }

            }


            int floorNumber;
            // More than 20 remaining floors caps the build at 20 and leaves finalFloor where it
            // is.
            if (numberFloors - (lvl) > 20)
            {
                floorNumber = 20;
            }
            else
            {
                if (numberFloors > 8)
                {
                    if (lvl == pallier)
                    {
                        // Eight extra floors make up for the labels starting 8 lower. With 30
                        // floors and lvl 16 that is 22, and finalFloor sits 22 units up.
                        floorNumber = numberFloors - (pallier) + 8;
                        finalFloor.transform.localPosition = new Vector3(0, 1f * (numberFloors - (pallier) + 8), 0);
                    }
                    else 
                    {
                        floorNumber = numberFloors - (pallier);
                        finalFloor.transform.localPosition = new Vector3(0, 1f * (numberFloors - (pallier)), 0);
                    }
                }
                else
                {
                    floorNumber = numberFloors;
                    finalFloor.transform.localPosition =  new Vector3 (0,1f * (numberFloors),0);
                }
            }

            // From here pallier is the label offset for the loop below, so at a multiple of 8 the
            // labels start one block lower.
            if(lvl == pallier && lvl >= 8)
            {
                pallier = pallier - 8;
                StartCoroutine(MoveDown());
            }

            // Floor i sits i units up with label i + 1 + pallier; lvl 19 labels y 1 and y 2 as 18
            // and 19.
            for (int i = 1; i < floorNumber; i++)
            {


                GameObject floor = Instantiate(floorObj, transform.position, Quaternion.identity, UIFloor.transform);
                floor.transform.localPosition = new Vector3(0,1f * (i), -i);

                if (i < floorNumber)
                {
                    GameObject path = Instantiate(pathObj, transform.position, Quaternion.identity, UIFloor.transform);
                    path.transform.localPosition = new Vector3(0,1f * (i), i/1000f);
                    // The label's first child gets z = i while the floor gets z = -i, so each
                    // floor's parts are ordered by height.
                    path.transform.GetChild(0).localPosition = new Vector3(path.transform.GetChild(0).localPosition.x, path.transform.GetChild(0).localPosition.y, i);

                    path.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = numbers[PlayerPrefs.GetInt("Tower") + 1];

                    if ((i + 1 + pallier) > 9)
                    {
                        path.transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = numbers[(int)Mathf.Floor((i + 1 + pallier) / 10)];
                        path.transform.GetChild(3).gameObject.SetActive(true);
                        path.transform.GetChild(3).GetComponent<SpriteRenderer>().sprite = numbers[(i + 1 + pallier) % 10];
                    }
                    else
                    {
                        path.transform.GetChild(2).GetComponent<SpriteRenderer>().sprite = numbers[(i + 1 + pallier) % 10];
                    }
                }
            }

            if(lvl > 0)
            {
                // The marker rises lvl - 1 - pallier floors; lvl 19 gives 2, the row labelled 19,
                // and MoveMarker then lifts it to 20.
                marker.transform.localPosition = new Vector3(marker.transform.localPosition.x, marker.transform.localPosition.y + 1f * (lvl - 1 - pallier), marker.transform.localPosition.z);
                StartCoroutine(MoveMarker());
            }
            yield return null;
        }
    }

    IEnumerator MoveMarker()
    {
        // The target is one floor above where CoStart left the marker.
        Vector3 pos = new Vector3(marker.transform.localPosition.x, marker.transform.localPosition.y + 1f, marker.transform.localPosition.z);
        yield return new WaitForSeconds(0.05f);
        // VolumeSound defaults to 1 when unset, so only a stored 0 mutes the step sound.
        audioSource.volume = audioSource.volume * PlayerPrefs.GetInt("VolumeSound", 1);
        audioSource.Play();
        markerTarget = pos;
    }

    IEnumerator MoveDown()
    {
        // Eight units down brings the previous block of eight floors back into view.
        Vector3 pos = new Vector3(UIFloor.transform.localPosition.x, UIFloor.transform.localPosition.y - 8f, UIFloor.transform.localPosition.z);
        yield return new WaitForSeconds(0.3f);
        uiFloorTarget = pos;
    }

    // Update is called once per frame
    void Update()
    {
        // Vector3.zero means no target yet, so nothing moves until the coroutines set markerTarget and
        // uiFloorTarget.
        if (marker.transform.localPosition != markerTarget && markerTarget != Vector3.zero)
        {
            // Each frame closes 20% of the remaining gap to the target, 10% for UIFloor below.
            marker.transform.localPosition = Vector3.Lerp(marker.transform.localPosition, markerTarget, 0.2f);
        }

        if (UIFloor.transform.localPosition != uiFloorTarget && uiFloorTarget != Vector3.zero)
        {
            UIFloor.transform.localPosition = Vector3.Lerp(UIFloor.transform.localPosition, uiFloorTarget, 0.1f);
        }
    }
}
