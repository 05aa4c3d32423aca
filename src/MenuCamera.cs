/*
 * Moves the menu camera between the screens in ScreenPosList and scrolls a per-screen object,
 * Select, vertically from one-finger touch input. Update eases the camera toward destination and
 * sorts each touch into one of two kinds. A horizontal swipe shifts the camera and on release may
 * change screen through MOVERight or MOVELeft. A vertical drag moves Select and on a quick release
 * flings it. SetDestination, MOVERight and MOVELeft share currentScreen and choose Select and its
 * bound selectYMax for screens 0 to 3. Opening settings parks the camera and pauses both easing
 * and touch handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MenuCamera : MonoBehaviour
{
    /// <summary>
    /// Half of this value is the lower bound that Select is pulled back to after a touch ends.
    /// </summary>
    public float IphoneXFix;

    private bool shake = false;
    bool moving;       //When the main camera is moving left/right

    public GameObject SelectChara;
    public GameObject CharaNotif;
    public GameObject SelectShop;
    public GameObject Select;
    /// <summary>
    /// Select's position when the current touch began; each drag frame adds its offset to this
    /// rather than accumulating.
    /// </summary>
    Vector3 SelectStart;
    public GameObject SelectAchiev;
    public GameObject SelectLeader;

    bool achievBool;
    public GameObject settingsScreen;

    public  GameObject achievScreen;

    public float selectYMax;
    public float YmaxCharaScreen, YmaxShop, YmaxAchiev, YmaxLeader;
    
    public GameObject eventSystem;

    public GameObject ScreenLeftpos, ScreenRightpos, ScreenCenterpos;
    public List<GameObject> ScreenPosList;
    /// <summary>
    /// Index into ScreenPosList; MOVERight and MOVELeft clamp it to the list's range.
    /// </summary>
    int currentScreen;

    public Vector3 destination;

    /// <summary>
    /// Touch bookkeeping: start time and screen coordinates of the current touch, the latest drag
    /// offset in world units, and the release coordinate.
    /// </summary>
    float timestart, posStartX, posStartY, pos, posEnd;

    /// <summary>
    /// scrolling and swiping exclude each other within one touch: once one is set, the other branch
    /// is skipped until the touch ends.
    /// </summary>
    public bool scrolling;
    public bool swiping;
    /// <summary>
    /// Fling speed in world units per frame; it loses a tenth each frame and is cleared once below
    /// 0.05.
    /// </summary>
    float speed;
    bool goUp;
    bool goDown;

    public bool settingsActive;

    public GameObject tutoGradient, tutoTriangle;

    public ShopScript shopScript;
    MenuSounds menuSounds;
    DataScript data;
    float DPImultiplier = 3;

    void Start()
    {
        // Scales pixel thresholds by screen density, e.g. 450 dpi gives 1.5; a device reporting
        // 0 dpi (unknown) keeps the default of 3.
        if (Screen.dpi > 0)
            DPImultiplier = Screen.dpi / 300f;
        print("DPI IS " + Screen.dpi  );
        print( "DPImultiplier =" + DPImultiplier);

        // Both lookups need objects tagged MenuSounds and gameData in the scene; if either is
        // missing, GetComponent is called on null and throws.
        menuSounds = GameObject.FindGameObjectWithTag("MenuSounds").GetComponent<MenuSounds>();
        destination = ScreenLeftpos.transform.position;
        selectYMax = YmaxCharaScreen;
        Select = SelectChara;
        data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();


        // goToShop carries a requested starting screen. 100 means the shop with the first-chest
        // board, and any other positive value is a ScreenPosList index. It is zeroed afterwards so
        // the request applies only once.
        if (data.goToShop > 0)
        {
            if (data.goToShop == 100)
            {
                SetDestination(1);
                // Setting the position directly skips the eased slide, so the menu opens already
                // on that screen.
                transform.position = ScreenPosList[1].transform.position;
                shopScript.OpenBoardFirstChest();

                if (data.FirstCharaChest == false)
                {
                    tutoTriangle.SetActive(true);
                    tutoGradient.SetActive(true);
                    // Disabling this component stops Update, so the camera ignores touches while
                    // the tutorial objects are shown.
                    enabled = false;

                }
            }
            else
            {

                SetDestination(data.goToShop);
                transform.position = ScreenPosList[data.goToShop].transform.position;
            }

            data.goToShop = 0;
        }
       
    }

    public void SetSettings()
    {
        if (!settingsScreen.activeSelf)
        {
            settingsScreen.SetActive(true);
            settingsActive = true;
            // The camera is parked at a fixed point to show settings; settingsActive stops Update
            // from easing it back or reading touches.
            transform.position = new Vector3(50,0,-100);
        }
        else
        {
            settingsActive = false;
            transform.position = destination;
            settingsScreen.SetActive(false);
        }
    }

    public void SetDestination(int dest)
    {
        // An index outside ScreenPosList throws. Indices above 3 set destination but keep the
        // previous Select and selectYMax.
        destination = ScreenPosList[dest].transform.position;
        currentScreen = dest;

        settingsActive = false;
        // If settings were open, the camera snaps straight to the new screen instead of easing
        // from the parked position.
        if (settingsScreen.activeSelf)
        {
            transform.position = destination;
            settingsScreen.SetActive(false);
        }
        menuSounds.PlayScrollSideSound();

        if (currentScreen == 1)
        {
              selectYMax = YmaxShop;
              Select = SelectShop;
        }
        else if (currentScreen == 0)
        {   
            // Reaching screen 0 through here or MOVELeft hides CharaNotif.
            if (CharaNotif.activeSelf)
            {
                CharaNotif.SetActive(false);
            }
            selectYMax = YmaxCharaScreen;
            Select = SelectChara;
        }
      
        else if (currentScreen == 2)
        {     
            selectYMax = YmaxAchiev;
            Select = SelectAchiev;
        }

        else if (currentScreen == 3)
        {     
            selectYMax = YmaxLeader;
            Select = SelectLeader;
        }


    }

    void MOVERight()
    {
        menuSounds.PlayScrollSideSound();
        currentScreen = currentScreen + 1;
        // Clamped at the last screen, so swiping past the end keeps the camera there; the sound
        // still plays.
        if (currentScreen > ScreenPosList.Count - 1)
        {
            currentScreen = ScreenPosList.Count - 1;
        }
        destination = ScreenPosList[currentScreen].transform.position;

        if (currentScreen == 0)
        {    
            selectYMax = YmaxCharaScreen;
            Select = SelectChara;
        }
        else if (currentScreen == 1)
        {    
            selectYMax = YmaxShop;
            Select = SelectShop;
        }
        else if (currentScreen == 2)
        {  
            selectYMax = YmaxAchiev;
            Select = SelectAchiev;
        }

        else if (currentScreen == 3)
        {    
            selectYMax = YmaxLeader;
            Select = SelectLeader;
        }
    }

    void MOVELeft()
    {
        menuSounds.PlayScrollSideSound();
        currentScreen = currentScreen - 1;
        // Clamped at screen 0, mirroring the clamp in MOVERight.
        if (currentScreen < 0)
        {
            currentScreen = 0;
        }
        destination = ScreenPosList[currentScreen].transform.position;

        if (currentScreen == 0)
        {
            if (CharaNotif.activeSelf)
            {
                CharaNotif.SetActive(false);
            }
            selectYMax = YmaxCharaScreen;
            Select = SelectChara;
        }
        else if (currentScreen == 1)
        {
            selectYMax = YmaxShop;
            Select = SelectShop;
        }
        else if (currentScreen == 2)
        {
            selectYMax = YmaxAchiev;
            Select = SelectAchiev;
        }

        else if (currentScreen == 3)
        {
            selectYMax = YmaxLeader;
            Select = SelectLeader;
        }
    }

    void Update()
    {

        // Each frame covers 10% of the remaining distance, so 10 units away becomes 9, then 8.1;
        // the rate depends on frame rate.
        if (!moving && transform.position != destination && settingsActive == false)
            transform.position = Vector3.Lerp(transform.position, destination, 0.1f);

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape only closes settings and never opens them.
            if (settingsScreen.activeSelf)
            {
                SetSettings();
            }
        }
        // Only the first touch is read.
        if (Input.touchCount > 0 && settingsActive == false)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                // While moving is set, Update skips camera easing, the Select spring-back and
                // fling momentum.
                moving = true;
                timestart = Time.time;
                posStartX = touch.position.x;
                posStartY = touch.position.y;
                SelectStart = Select.transform.position;
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                // A drag becomes a vertical scroll once vertical travel exceeds horizontal travel
                // and also exceeds 3 × DPImultiplier pixels, so at 1.5 the threshold is 4.5 px.
                // Once set, scrolling lasts for the rest of the touch.
                if ( !swiping && ((Mathf.Abs(touch.position.y - posStartY) > Mathf.Abs(touch.position.x - posStartX)) && Mathf.Abs(touch.position.y - posStartY) > (3 * DPImultiplier))
                    || scrolling)
                {
                    menuSounds.PlayScrollLoop();
                    scrolling = true;
                    if (transform.position != destination)
                    {
                        // Snapping to destination ends any unfinished slide, so the list scrolls
                        // on a still screen.
                        transform.position = destination;
                    }

                    // 70 px of drag is one unit before DPI scaling: at DPImultiplier 1.5, 210 px
                    // up moves Select by 3 / 1.5 = 2 units.
                    pos = (Input.mousePosition.y - posStartY) / 70;

                    // Past half a unit of drag the EventSystem is switched off so releasing does
                    // not also press a button; it is turned back on when the touch ends or is
                    // cancelled.
                    if (Mathf.Abs(pos) > 0.5f)
                    {
                        eventSystem.SetActive(false);
                    }
                    // The offset is applied only while the new y stays above -1 and below
                    // selectYMax + 1. Outside that range Select keeps its last placed position,
                    // and the bounds check after release pulls it back.
                    if ((((SelectStart + new Vector3(0, pos / DPImultiplier, 0))).y) > -1)
                    {
                        if ((((SelectStart + new Vector3(0, pos / DPImultiplier, 0))).y) < (selectYMax + 1))
                        {
                            Select.transform.position = SelectStart + new Vector3(0, pos / DPImultiplier, 0);
                        }
                    }

                        //Scroll side on menu

                }
                else if(!scrolling && !achievBool &&
                    (Mathf.Abs(Input.mousePosition.y - posStartY) < Mathf.Abs(Input.mousePosition.x-posStartX) && Mathf.Abs(Input.mousePosition.x - posStartX) > (3 * DPImultiplier))
                    || swiping)
                {
                    swiping = true; 
                    // 100 px of horizontal drag is one unit, negated so that dragging left moves
                    // the camera right. For example, 200 px left at DPImultiplier 1.5 offsets x by
                    // about 1.33. z ends up 100 below destination's z.
                    pos = -(touch.position.x - posStartX) / 100;

                    if (Mathf.Abs(pos) > 0.5f)
                    {
                        eventSystem.SetActive(false);
                    }
                    transform.position = destination + (new Vector3(pos / DPImultiplier, 0, -100));
                }

            } 

            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                menuSounds.StopLoop();
                if (swiping == true)
                {
                    posEnd = touch.position.x;
                    // Finger travel left of more than 300 px, or more than 50 px within 0.7 s,
                    // moves one screen right; for example, 800 to 700 px in 0.5 s qualifies. The
                    // next test mirrors this for left. Shorter swipes simply ease back to
                    // destination.
                    if ((posStartX - posEnd > 300) || (posStartX - posEnd > 50 && (Time.time - timestart) < 0.7f  ))
                        MOVERight();
                    else if ((posStartX - posEnd < -300) || (posStartX - posEnd < -50 && (Time.time - timestart) < 0.7f))
                        MOVELeft();
                }
                else if (scrolling == true)
                {
                    posEnd = touch.position.y;

                    // Only a release within 0.2 s after more than 50 px of travel keeps momentum.
                    // speed is travel / DPImultiplier / 500, so 300 px at 1.5 gives 0.4.
                    if ((posStartY - posEnd > 50 && (Time.time - timestart) < 0.2f))
                    {
                        speed = (posStartY - posEnd) / DPImultiplier / 500;
                        // goUp lowers Select each frame and goDown raises it, following the
                        // direction the finger travelled.
                        goUp = true;

                        menuSounds.PlayScrollSideLowSound();
                    }
                    else if ((posStartY - posEnd < -50) && (Time.time - timestart) < 0.2f)
                    {
                        speed = Mathf.Abs((posStartY - posEnd) / DPImultiplier / 500);
                        goUp = false;
                        goDown = true;

                        menuSounds.PlayScrollSideLowSound();
                    }
                }
                // Reset in every ended or cancelled touch so the next touch starts clean.
                moving = false;
                eventSystem.SetActive(true);
                swiping = false;
                scrolling = false;
            }
        }

        if (!moving)
        {
            // After release, Select springs back 10% per frame toward the range IphoneXFix / 2 to
            // selectYMax whenever it is outside it.
            if (Select.transform.position.y < (IphoneXFix / 2))
            {
                Select.transform.position = Vector3.Lerp(Select.transform.position, new Vector3(Select.transform.position.x, IphoneXFix / 2, Select.transform.position.z), 0.1f);
            }
            else if (Select.transform.position.y > selectYMax)
            {
                Select.transform.position = Vector3.Lerp(Select.transform.position, new Vector3(Select.transform.position.x, selectYMax, Select.transform.position.z), 0.1f);
            }
        }

        // A speed of 0.4 shrinks by a tenth each frame and falls under 0.05 after 20 frames; the
        // else branch then clears speed and both flags.
        if (!moving && speed > 0.05f && goUp)
        {
            Select.transform.position -= new Vector3(0, speed, 0);
            speed -= speed / 10;

        }
        else if (!moving && speed > 0.05f && goDown)
        {
            Select.transform.position += new Vector3(0, speed, 0);
            speed -= speed / 10;
        }
        else if (speed < 0.05f)
        {
            if (goDown || goUp)
            {
                speed = 0;
                goUp = false;
                goDown = false;
            }
        }
    }
    #region cameraShake
    public void StartScreenShake(float duration, float magnitude)
    {
        // A shake started while another runs, or during its 0.3 s cooldown, is dropped by the
        // shake flag.
        StartCoroutine(ScreenShake(duration, magnitude));
    }

    public IEnumerator ScreenShake(float duration, float magnitude)
    {
        if (!shake)
        {
            shake = true;

            GameObject mainCam = gameObject;
            float elapsed = 0.0f;

            Vector3 originalCamPos = mainCam.transform.localPosition;

            while (elapsed < duration)
            {

                elapsed += Time.deltaTime;
                float percentComplete = elapsed / duration;
                // damper stays 1 for the first 75% of duration, then falls linearly to 0, reaching
                // 0.5 at 87.5%.
                float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
                // map value to [-1, 1]
                float x = Random.value * 2.0f - 1.0f;
                float y = Random.value * 2.0f - 1.0f;
                x *= magnitude * damper;
                y *= magnitude * damper;

                // The loop exits only after elapsed reaches duration, when damper is 0, so the
                // last frame puts x and y back exactly at their start. z is always set to -100.
                mainCam.transform.localPosition = new Vector3(originalCamPos.x + x, originalCamPos.y + y ,-100);

                yield return null;
            }

            yield return new WaitForSeconds(0.3f);
            shake = false;
        }
    }

    #endregion
}
