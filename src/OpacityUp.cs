/*
 * Fades this sprite in from transparent to col on every enable, and fades it out when Opa is
 * called. Fade-in moves alpha by 10% × multy of the remaining gap per fixed tick; toward alpha 1
 * the steps are 0, 0.1, 0.19, 0.271. Opacity restarts itself by name each tick, and UpdateOpa adds
 * a per-frame step on top.
 */
using UnityEngine;
using System.Collections;

public class OpacityUp : MonoBehaviour {
    public bool UpdateOpa;
    public Color col;
    SpriteRenderer spriteRenderer;
    public float multy;
	// Use this for initialization
	void Start ()
    {
        // Start runs after the first OnEnable, so the first fade step on that enable uses multy as
        // it was before this correction.
        if (multy == 0)
            multy = 1;
	}
    void OnEnable()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.color =  new Color(0, 0, 0, 0);
        StartCoroutine("Opacity");
    }


    void Update()
    {
        if (UpdateOpa)
        {
            if (spriteRenderer.color.a < col.a)
            {
                spriteRenderer.color = new Color(col.r, col.g, col.b, Mathf.Lerp(spriteRenderer.color.a, col.a, 0.1f * multy));
            }
        }
    }
    IEnumerator Opacity()
    {
        if (spriteRenderer.color.a < col.a)
        {
            spriteRenderer.color = new Color(col.r, col.g, col.b, Mathf.Lerp(spriteRenderer.color.a, col.a, 0.1f * multy));
        }
        yield return new WaitForFixedUpdate();
        StartCoroutine("Opacity");
    }

    public void Opa()
    {
        // Stopping by name works because every Opacity run is started by name.
        StopCoroutine("Opacity");
        StartCoroutine(OpaDown());
    }

    IEnumerator OpaDown()
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        while (spriteRenderer.color.a > 0)
        {
            spriteRenderer.color = new Color(col.r, col.g, col.b, spriteRenderer.color.a - (0.05f * multy));
            yield return new WaitForFixedUpdate();
        }
        // The last subtraction can leave alpha below zero, and this sets it to exactly 0; from
        // alpha 1 at multy 1 that takes about 20 ticks.
        if (spriteRenderer.color.a <= 0)
        {
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0);
        }

    }

}
