using UnityEngine;
using System.Collections.Generic;

//Puzzle board: lays out a level and takes the tiles dragged onto their shadows

public class CBoard : MonoBehaviour
{
	//
	// Static Variables
	//
	static int FRAME_ORDER = 4;
	static int GRID_COLUMNS = 4;
	static int GRID_ROWS = 3;
	static float GRID_STEP = 2.6f;
	static float TRAY_STEP = 1.4f;
	static float TRAY_Y = -5.5f;

	public GameObject pItemPrefab;

	public GameObject pFramePrefab;

	public GameObject pHud;

	public GameObject pInGame;

	public Camera cam;

	//
	// Variables
	//
	int iLevelID;

	bool isPlaying = false;

	CItem[] pTiles = new CItem[0];

	CItem[] pShadows = new CItem[0];

	// The tile placed on each slot, null while the slot is free
	CItem[] pSlotTiles = new CItem[0];

	CItem pSelected;

	List<GameObject> pObjects = new List<GameObject>();

	void Start()
	{
	}

	/// <summary>
	/// A press takes a tile from the tray, the tile follows while held, and on release it snaps
	/// onto a free slot of its logic ID under it or goes back to the tray.
	/// </summary>
	void Update()
	{
		if (!isPlaying)
			return;

		Vector3 wp = cam.ScreenToWorldPoint(Input.mousePosition);
		if (Input.GetMouseButtonDown(0))
		{
			for (int i = 0; i < pTiles.Length; i++)
			{
				if (!IsPlaced(pTiles[i]) && pTiles[i].CheckTouch(wp))
				{
					pSelected = pTiles[i];
					pSelected.Get(wp);
					break;
				}
			}
		}
		else if (pSelected != null)
		{
			pSelected.Move(wp);
			if (Input.GetMouseButtonUp(0))
			{
				int slot = FindSlot(pSelected, false);
				if (slot >= 0)
					Place(pSelected, slot);
				else
					pSelected.Drop();
				pSelected = null;
			}
		}

		if (System.Array.IndexOf(pSlotTiles, null) < 0)
			LevelComplete();
	}

	public bool IsPlaying()
	{
		return isPlaying;
	}

	public void SetLevel(int levelID)
	{
		iLevelID = levelID;
		pHud.GetComponent<CHud>().SetLevelID(iLevelID);
	}

	public void NewGame()
	{
		SetLevel(GetGame().GetActualLevelID());
		Restart();
	}

	/// <summary>
	/// Lays the level out afresh from its number alone: a generator seeded with it picks the
	/// pieces, their sprites and their slots, so a level is the same on every play.
	/// </summary>
	public void Restart()
	{
		for (int i = 0; i < pObjects.Count; i++)
			Destroy(pObjects[i]);
		pObjects.Clear();

		System.Random rnd = new System.Random(iLevelID);
		int count = 3 + (iLevelID - 1) / 40;

		int[] slots = new int[GRID_COLUMNS * GRID_ROWS];
		for (int i = 0; i < slots.Length; i++)
			slots[i] = i;
		for (int i = slots.Length - 1; i > 0; i--)
		{
			int j = rnd.Next(i + 1);
			int t = slots[i];
			slots[i] = slots[j];
			slots[j] = t;
		}

		Sprite[] pSmallSprites = pItemPrefab.GetComponent<CItem>().pSmallSprites;
		pTiles = new CItem[count];
		pShadows = new CItem[count];
		pSlotTiles = new CItem[count];
		for (int i = 0; i < count; i++)
		{
			int spriteID = rnd.Next(pSmallSprites.Length);
			Vector2 slotPos = new Vector2((slots[i] % GRID_COLUMNS - (GRID_COLUMNS - 1) / 2f) * GRID_STEP, (slots[i] / GRID_COLUMNS) * GRID_STEP);
			Vector2 trayPos = new Vector2((i - (count - 1) / 2f) * TRAY_STEP, TRAY_Y);
			Vector3 smallSize = pSmallSprites[spriteID].bounds.size;

			pShadows[i] = NewObject(pItemPrefab).GetComponent<CItem>();
			pShadows[i].InitShadow(i, spriteID, slotPos, slotPos);
			NewObject(pFramePrefab).GetComponent<CFrameItem>().Init(spriteID, slotPos, FRAME_ORDER);

			// Init takes the lower-left corner; the rest place is the centre, where the tile lies
			pTiles[i] = NewObject(pItemPrefab).GetComponent<CItem>();
			pTiles[i].Init(i, spriteID, new Vector2(trayPos.x - smallSize.x / 2, trayPos.y - smallSize.y / 2), slotPos);
			pTiles[i].SetRestPos(trayPos);
		}

		pSelected = null;
		pHud.GetComponent<CHud>().SetStars(3);
		isPlaying = true;
	}

	/// <summary>
	/// Places the first tile not yet placed on a free slot of its logic ID; the HUD takes the star.
	/// </summary>
	public void UseHint()
	{
		for (int i = 0; i < pTiles.Length; i++)
		{
			if (!IsPlaced(pTiles[i]))
			{
				Place(pTiles[i], FindSlot(pTiles[i], true));
				return;
			}
		}
	}

	/// <summary>
	/// Leaves the level as it stands for Resume, and turns the in-game object off while the menu
	/// is up.
	/// </summary>
	public void BackToMain()
	{
		pInGame.GetComponent<CInGame>().BackToMain();
		GetGame().SetState(CGame.STATE_MAIN_MENU);
		pInGame.SetActive(false);
	}

	void LevelComplete()
	{
		CGame pGame = GetGame();
		isPlaying = false;
		pGame.SetStars(iLevelID, pHud.GetComponent<CHud>().GetStars());
		pGame.SetHScore();
		if (iLevelID < pGame.GetMaxLevel())
			pGame.SetActualLevelID(iLevelID + 1);
		pGame.Rate();
		BackToMain();
	}

	CGame GetGame()
	{
		return GameObject.FindGameObjectWithTag("Game").GetComponent<CGame>();
	}

	GameObject NewObject(GameObject pPrefab)
	{
		GameObject pObject = Instantiate(pPrefab, transform);
		pObjects.Add(pObject);
		return pObject;
	}

	bool IsPlaced(CItem pTile)
	{
		return System.Array.IndexOf(pSlotTiles, pTile) >= 0;
	}

	/// <summary>
	/// A free slot whose shadow has the tile's logic ID and, unless anywhere is true, lies under
	/// the tile; -1 when there is none.
	/// </summary>
	int FindSlot(CItem pTile, bool anywhere)
	{
		for (int i = 0; i < pShadows.Length; i++)
		{
			if ((pSlotTiles[i] == null) && (pShadows[i].GetLogicID() == pTile.GetLogicID()) && (anywhere || pShadows[i].CheckTouch(pTile.GetPosition())))
				return i;
		}
		return -1;
	}

	void Place(CItem pTile, int slot)
	{
		pSlotTiles[slot] = pTile;
		pTile.gameObject.transform.localPosition = pShadows[slot].GetPosition();
		pTile.Use();
	}
}
