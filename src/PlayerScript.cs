using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player ball: a drag released on the screen flings it, it hits what it touches, and it dies
/// at 0 health, squished, or in the pit, which brings up the game over screen.
/// </summary>
public class PlayerScript : MonoBehaviour
{
	public int health;
	public int healthStart = 3;
	public int attack = 1;
	public bool fall;
	public bool squish;
	public float fallspeed;
	public bool invicible;
	public bool started;
	public GameObject touchControl;

	public float launchPower = 25f;
	public float minLaunch = 3f;
	public float maxLaunch = 14f;
	public LayerMask uiMask;

	Rigidbody2D rb2d;
	Camera cam;
	Animator anim;
	PlayerAudioScript audioScript;
	bool dragging;
	bool dead;
	int hitsThisFlight;
	Vector3 dragStart;

	void Start()
	{
		rb2d = GetComponent<Rigidbody2D>();
		cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		anim = transform.parent.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animator>();
		audioScript = GameObject.FindGameObjectWithTag("PlayerAudio").GetComponent<PlayerAudioScript>();
		// Health carries over between floors of a run; 0 stored means a fresh run at full health.
		health = PlayerPrefs.GetInt("Health") > 0 ? PlayerPrefs.GetInt("Health") : healthStart;
	}

	/// <summary>
	/// OverGame enables the script again after a squish, so the revived player is no longer
	/// squished.
	/// </summary>
	void OnEnable()
	{
		squish = false;
	}

	void Update()
	{
		// A revive (OverGame gives back health and clears the fall) hands the controls back.
		if (dead && health > 0 && !fall && !squish)
		{
			dead = false;
			touchControl.SetActive(true);
		}
		if (dead)
			return;
		if (health <= 0)
		{
			Die();
			return;
		}

		if (Input.GetMouseButtonDown(0) && touchControl.activeInHierarchy && Time.timeScale > 0)
		{
			RaycastHit2D hitUI = Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.right, 0.1f, uiMask);
			if (!hitUI)
			{
				dragging = true;
				dragStart = Input.mousePosition;
				PlayRandom(audioScript.soundAudioLaunch, audioScript.PrepLaunch);
			}
		}
		if (Input.GetMouseButtonUp(0) && dragging)
		{
			dragging = false;
			Launch(Input.mousePosition - dragStart);
		}
	}

	/// <summary>
	/// The ball flies the way the finger swiped, faster for a longer swipe; a tap with no swipe
	/// sends it straight up.
	/// </summary>
	void Launch(Vector3 drag)
	{
		Vector2 dir = new Vector2(drag.x, drag.y) / Screen.height;
		float strength = Mathf.Clamp(dir.magnitude * launchPower, minLaunch, maxLaunch);
		if (dir.magnitude < 0.01f)
			dir = Vector2.up;
		rb2d.velocity = dir.normalized * strength;
		started = true;
		hitsThisFlight = 0;
		// The stones slide one step each time the player launches.
		foreach (StoneScript stone in FindObjectsOfType<StoneScript>())
			stone.MoveStone();

		List<AudioClip> clips = audioScript.LaunchLow;
		if (strength > maxLaunch * 0.66f)
			clips = audioScript.LaunchHigh;
		else if (strength > maxLaunch * 0.33f)
			clips = audioScript.LaunchMedium;
		PlayRandom(audioScript.soundAudioLaunch, clips);
	}

	void PlayRandom(AudioSource source, List<AudioClip> clips)
	{
		if (clips != null && clips.Count > 0)
			audioScript.PlaySound(source, clips[Random.Range(0, clips.Count)], audioScript.pitchChara, 1);
	}

	void FixedUpdate()
	{
		// Fallen into the pit: the ball drops faster and faster, out of the physics.
		if (fall)
		{
			fallspeed += 0.02f;
			rb2d.velocity = new Vector2(0, -fallspeed * 50);
		}
	}

	public void Damage(int damage)
	{
		if (invicible || dead || damage <= 0)
			return;
		health = Mathf.Max(0, health - damage);
		PlayRandom(audioScript.soundAudioBounce, audioScript.GetHit);
		if (health > 0)
		{
			anim.SetBool("Stunned", true);
		}
		else
		{
			Die();
		}
	}

	public void Squish()
	{
		if (invicible || dead)
			return;
		squish = true;
		health = 0;
		anim.SetBool("Squish", true);
		audioScript.PlaySound(audioScript.soundAudioBounce, audioScript.GetSquished, audioScript.pitchChara, 1);
		Die();
		enabled = false;
	}

	void FallInPit()
	{
		if (invicible || dead)
			return;
		fall = true;
		fallspeed = 0;
		GetComponent<CircleCollider2D>().enabled = false;
		transform.parent.GetChild(0).GetComponent<followBall>().fall = true;
		anim.SetBool("Falling", true);
		PlayRandom(audioScript.soundAudioBounce, audioScript.Fall);
		Die();
	}

	/// <summary>
	/// One call per death: the run's clock stops, the camera stops following and the object
	/// tagged GameOver gets its OverGame enabled.
	/// </summary>
	void Die()
	{
		dead = true;
		dragging = false;
		anim.SetBool("Stunned", false);
		anim.SetBool("Dead", true);
		if (!fall && !squish)
			PlayRandom(audioScript.soundAudioBounce, audioScript.Death);
		GameObject.FindGameObjectWithTag("Generation").GetComponent<HighScore>().Deaths++;
		GameObject.FindGameObjectWithTag("Clock").GetComponent<ClockScript>().StopTimer();
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CamFollow>().enabled = false;
		GameObject.FindGameObjectWithTag("GameOver").GetComponent<OverGame>().enabled = true;
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		Touch(coll.gameObject);
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		Touch(coll.gameObject);
	}

	void Touch(GameObject other)
	{
		if (dead)
			return;
		if (other.tag == "Pit")
		{
			FallInPit();
		}
		else if (other.tag == "Enemy" && other.GetComponent<EnemyScript>() != null)
		{
			PlayRandom(audioScript.soundAudioAttack, audioScript.Attack);
			PlayRandom(audioScript.soundAudioAttackParticle, audioScript.AttackParticle);
			CountHit(other);
			other.GetComponent<EnemyScript>().Damage(attack);
		}
		else if (other.tag == "Props" && other.GetComponent<Cactus>() != null)
		{
			CountHit(other);
			other.GetComponent<Cactus>().Damage(attack);
		}
		else if (other.tag == "Trap")
		{
			Damage(1);
		}
		else
		{
			anim.SetBool("Stunned", false);
			PlayRandom(audioScript.soundAudioBounce, audioScript.Bounce);
		}
	}

	/// <summary>
	/// The hits of one flight make a combo: the second thing hit scores x2, the third x3.
	/// </summary>
	void CountHit(GameObject other)
	{
		hitsThisFlight++;
		other.GetComponent<DropLoot>().combo = hitsThisFlight;
	}
}
