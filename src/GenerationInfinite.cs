using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the tower on the Generation object: blocks from the prefab list, stacked blockHeight
/// apart from this object up, some mirrored, always blocksAhead of them above the player. With
/// blocksPerLevel above 0 the level ends with LastBlock (the floor-end chest) after that many.
/// </summary>
public class GenerationInfinite : MonoBehaviour
{
	public List<GameObject> Blocks = new List<GameObject>();
	public GameObject LastBlock;
	public float blockHeight = 4f;
	public int blocksAhead = 5;
	public int blocksPerLevel;

	public int lvl;
	public int numberFloors;
	public int theme;

	int placed;
	bool finished;
	GameObject player;

	/// <summary>
	/// Read before any block exists: BlockFace reads theme as soon as a block is enabled.
	/// </summary>
	void Awake()
	{
		lvl = PlayerPrefs.GetInt("Level");
		// -1 is the infinite tower, always ten floors above the current level, as TowerMap reads it.
		if (PlayerPrefs.GetInt("NumberFloors") == -1)
		{
			numberFloors = lvl + 10;
		}
		else
		{
			numberFloors = PlayerPrefs.GetInt("NumberFloors");
		}
		// 0 prairie, 1 forest, 2 desert, 3 night, from the chosen tower.
		theme = PlayerPrefs.GetInt("Tower") % 4;
	}

	void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		PlaceBlocks();
	}

	void Update()
	{
		PlaceBlocks();
	}

	void PlaceBlocks()
	{
		while (!finished && transform.position.y + placed * blockHeight < player.transform.position.y + blocksAhead * blockHeight)
		{
			GameObject prefab = Blocks[Random.Range(0, Blocks.Count)];
			if (blocksPerLevel > 0 && placed == blocksPerLevel)
			{
				prefab = LastBlock;
				finished = true;
			}
			GameObject block = Instantiate(prefab, new Vector3(transform.position.x, transform.position.y + placed * blockHeight, prefab.transform.position.z), Quaternion.identity, transform);
			// Half the blocks are mirrored; BGFlip and the traps follow the block's flip.
			if (!finished && Random.value < 0.5f)
			{
				block.transform.localScale = new Vector3(-block.transform.localScale.x, block.transform.localScale.y, block.transform.localScale.z);
			}
			placed++;
		}
	}
}
