/*
 * Sets up one level block when it starts. It activates one trap from Traps: the inspector's
 * choosetrap when CHOOSETRAP is set, otherwise a random pick that can favor a quest's trap list.
 * For every child tagged Hole it places two copies of the shared background prefab. A
 * self-restarting coroutine then checks once per second and, once the player is far above, hides
 * the block and moves the single EmptyFloor object to where the block was.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;

public class BlockScript : MonoBehaviour {

    public bool CHOOSETRAP = false;
    public int choosetrap;
    public List<GameObject> Traps;
    public GameObject background;

    DataScript data;
    GameObject player;

	public List<int> GoblinQuest;
	public List<int> BlobQuest;
	public List<int> WizardQuest;

    int rdm;
    bool timerIsActive;
    void Start()
    {
        // The block uses the background prefab held by BackgroundSelect on the Generation object,
        // not its own inspector value.
        background = GameObject.FindGameObjectWithTag("Generation").GetComponent<BackgroundSelect>().background;

        data = GameObject.FindGameObjectWithTag("gameData").GetComponent<DataScript>();

        // While LastLogin is earlier than ResetDailyChestDate, the quest-weighted choice below is
        // skipped and only the plain random pick is used.
        if (data.LastLogin < data.ResetDailyChestDate)
        {
            timerIsActive = true;
        }
        // Drawn once per block, so both background copies of every hole here get the same rdm
        // value.
        rdm = UnityEngine.Random.Range(0, 2);
        if (CHOOSETRAP) {
            // choosetrap must be a valid index into Traps; this choice bypasses the quest and
            // random logic.
            Traps[choosetrap].SetActive(true);
        }
        else if (Traps.Count > 0) {
            // Traps[0] is never picked by the random branches below, since Range(1, Count) starts
            // at 1, unless it is the only trap.
            if (!timerIsActive)
            {
                // GoblinQuest, BlobQuest and WizardQuest hold indices into Traps. Random.value is
                // only drawn when the quest number matches, giving that quest's list a 70% chance.
                if (data.QuestSelected == 5 && UnityEngine.Random.value < 0.7f)
                {
                    Traps[GoblinQuest[UnityEngine.Random.Range(0, GoblinQuest.Count)]].SetActive(true);
                }
                else if (data.QuestSelected == 6 && UnityEngine.Random.value < 0.7f)
                {
                    Traps[BlobQuest[UnityEngine.Random.Range(0, BlobQuest.Count)]].SetActive(true);
                }
                else if (data.QuestSelected == 7 && UnityEngine.Random.value < 0.7f)
                {
                    Traps[WizardQuest[UnityEngine.Random.Range(0, WizardQuest.Count)]].SetActive(true);
                }
                else
                {
                    // With 4 traps, Range(1, 4) gives 1, 2 or 3; with 1 trap, Range(1, 1) returns
                    // 1 and 1 % 1 gives 0.
                    Traps[UnityEngine.Random.Range(1, Traps.Count) % Traps.Count].SetActive(true);
                }
            }
            else
            {
                Traps[UnityEngine.Random.Range(1, Traps.Count) % Traps.Count].SetActive(true);
            }
        }
        player = GameObject.FindGameObjectWithTag("Player");
        StartCoroutine(Disapear());//disable block if too far from player
        for (int a = 0; a < transform.childCount; a++) {
            if (transform.GetChild(a).tag == "Hole") {
                GameObject tempback = Instantiate(background, transform.position, Quaternion.identity);
                tempback.GetComponent<RandomBackground>().rdm = rdm;
                // tempback has no parent yet, so its root is itself and this reads the new
                // instance's own x scale.
                if (tempback.transform.root.lossyScale.x == -1) {
                    tempback.transform.localScale = new Vector3(-1, 1, 1);
                }
                GameObject tempback2 = Instantiate(background, transform.position, Quaternion.identity);
                tempback2.GetComponent<RandomBackground>().rdm = rdm;
                if (tempback.transform.root.lossyScale.x == -1)
                {
                    tempback2.transform.localScale = new Vector3(-1, 1, 1);
                    tempback.transform.localScale = new Vector3(-1, 1, 1);
                }
                // Each Hole child needs at least two children; the copies go under the first and
                // the second.
                tempback.transform.parent = transform.GetChild(a).transform.GetChild(0);
                tempback2.transform.parent = transform.GetChild(a).transform.GetChild(1);
                // Setting parent keeps the world position, so the local x and y still put the
                // copies at the block's position.
                tempback.transform.localPosition = new Vector3(tempback.transform.localPosition.x, tempback.transform.localPosition.y, -0.001f);
                tempback2.transform.localPosition = new Vector3(tempback2.transform.localPosition.x, tempback2.transform.localPosition.y, -0.001f);
            }
        }
    }

    /// <summary>
    /// Each failed check starts a new run of this coroutine and lets the current one end, so one
    /// check is pending at a time.
    /// </summary>
    IEnumerator Disapear()
    {
        yield return new WaitForSeconds(1);
        // Example: block at y 0 and player at y 18 gives 18 > 17, so the block is hidden.
        if (player.transform.position.y - transform.position.y > 17) { //disable block and disable script, spawn an ThemeSpecific EmptyFloor
            gameObject.SetActive(false);
            enabled = false;

            // These lines still run after SetActive(false), because the coroutine does not yield
            // again. One EmptyFloor object is reused: both its children get BG[1] and it moves to
            // this block's position.
            GameObject.FindGameObjectWithTag("EmptyFloor").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = background.GetComponent<RandomBackground>().BG[1];
            GameObject.FindGameObjectWithTag("EmptyFloor").transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = background.GetComponent<RandomBackground>().BG[1];

            GameObject.FindGameObjectWithTag("EmptyFloor").transform.position = transform.position;
        }
        else
        {
            StartCoroutine(Disapear());
        }		
	}
}
