using UnityEngine;
using System.Collections;

public class OpacityUp : MonoBehaviour {
    public bool UpdateOpa;
    public Color col;
    SpriteRenderer sprt;
    public float multy;
	// Use this for initialization
	void Start ()
    {
        // Zero multy would freeze fades, so it defaults to 1.
        if (multy == 0)
            multy = 1;
	}
    void OnEnable()
    {
        sprt = GetComponent<SpriteRenderer>();
        // Starts fully transparent each time it is enabled, then fades toward col.
        sprt.color =  new Color(0, 0, 0, 0);
        StartCoroutine("Opacity");
    }


    void Update()
    {
        if (UpdateOpa)
        {
            if (sprt.color.a < col.a)
            {
                // Eases 10% * multy of the remaining alpha per frame; being a lerp it never quite
                // reaches col.a.
                sprt.color = new Color(col.r, col.g, col.b, Mathf.Lerp(sprt.color.a, col.a, 0.1f * multy));
            }
        }
    }
    IEnumerator Opacity()
    {
        if (sprt.color.a < col.a)
        {
            sprt.color = new Color(col.r, col.g, col.b, Mathf.Lerp(sprt.color.a, col.a, 0.1f * multy));
        }
        yield return new WaitForFixedUpdate();
        // Restarts itself each physics tick until Opa stops it.
        StartCoroutine("Opacity");
    }

    public void Opa()
    {
        StopCoroutine("Opacity");
        StartCoroutine(OpaDown());
    }

    IEnumerator OpaDown()
    {
        SpriteRenderer sprt = GetComponent<SpriteRenderer>();
        // Fades 0.05 * multy per physics tick, e.g. 20 ticks from 1 to 0 at multy 1, then clamps
        // to 0.
        while (sprt.color.a > 0)
        {
            sprt.color = new Color(col.r, col.g, col.b, sprt.color.a - (0.05f * multy));
            yield return new WaitForFixedUpdate();
        }
        if (sprt.color.a <= 0)
        {
            sprt.color = new Color(sprt.color.r, sprt.color.g, sprt.color.b, 0);
        }

    }

}
