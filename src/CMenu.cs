using UnityEngine;

//Main menu: level icons a page at a time, play, resume and sound

public class CMenu : MonoBehaviour
{
	//
	// Static Variables
	//
	static int PAGE_COLUMNS = 4;
	static int PAGE_ROWS = 5;
	static float ICON_STEP_X = 2.8f;
	static float ICON_STEP_Y = 2.6f;
	static float ICON_TOP = 7f;
	static float ANIM_TIME = 0.5f;
	static float ANIM_HEIGHT = 24f;

	public GameObject pIconPrefab;

	// 0 play, 1 resume, 2 sound, 3 previous page, 4 next page
	public GameObject[] pButtons;

	// 0 sound off, 1 sound on
	public Sprite[] pMsxSprites;

	public GameObject pBoard;

	public Camera cam;

	//
	// Variables
	//
	GameObject[] pIcons = new GameObject[0];

	int iPage;

	float fAnimTime = ANIM_TIME;

	void Start()
	{
	}

	void Update()
	{
		if (fAnimTime < ANIM_TIME)
		{
			fAnimTime += Time.deltaTime;
			SetAnimPos();
		}
		if (Input.GetMouseButtonUp(0))
		{
			CheckButton(Input.mousePosition);
		}
	}

	/// <summary>
	/// The menu slides in from above over ANIM_TIME seconds.
	/// </summary>
	public void StartAnim()
	{
		fAnimTime = 0;
		SetAnimPos();
	}

	void SetAnimPos()
	{
		if (fAnimTime > ANIM_TIME)
			fAnimTime = ANIM_TIME;
		Vector3 localPosition = gameObject.transform.localPosition;
		localPosition.y = ANIM_HEIGHT * (1 - fAnimTime / ANIM_TIME);
		gameObject.transform.localPosition = localPosition;
	}

	public void SetMsxButton()
	{
		int sprite = GetGame().GetSoundActive() ? 1 : 0;
		pButtons[2].GetComponent<SpriteRenderer>().sprite = pMsxSprites[sprite];
	}

	/// <summary>
	/// One icon a level, placed on its page's grid; every page uses the same places.
	/// </summary>
	public void InitLevelsIcon(int count)
	{
		CGame pGame = GetGame();
		int pageSize = PAGE_COLUMNS * PAGE_ROWS;
		pIcons = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			int place = i % pageSize;
			Vector3 pos = new Vector3((place % PAGE_COLUMNS - (PAGE_COLUMNS - 1) / 2f) * ICON_STEP_X, ICON_TOP - (place / PAGE_COLUMNS) * ICON_STEP_Y, 0);
			pIcons[i] = Instantiate(pIconPrefab, gameObject.transform);
			pIcons[i].GetComponent<CIcon>().Init(pos, i + 1, i + 1, GetIconState(i + 1), pGame.GetStars(i + 1));
		}
		ShowActualPage();
	}

	/// <summary>
	/// Refreshes the icons, shows resume only while a level is left unfinished, and turns to the
	/// page of the actual level.
	/// </summary>
	public void Show()
	{
		CGame pGame = GetGame();
		for (int i = 0; i < pIcons.Length; i++)
		{
			pIcons[i].GetComponent<CIcon>().SetState(GetIconState(i + 1));
			pIcons[i].GetComponent<CIcon>().SetStars(pGame.GetStars(i + 1));
		}
		ShowActualPage();
	}

	void ShowActualPage()
	{
		pButtons[1].SetActive(pBoard.GetComponent<CBoard>().IsPlaying());
		ShowPage((GetGame().GetActualLevelID() - 1) / (PAGE_COLUMNS * PAGE_ROWS));
	}

	void ShowPage(int page)
	{
		int pageSize = PAGE_COLUMNS * PAGE_ROWS;
		if ((page < 0) || (page * pageSize >= pIcons.Length))
			return;
		iPage = page;
		for (int i = 0; i < pIcons.Length; i++)
			pIcons[i].SetActive(i / pageSize == iPage);
	}

	/// <summary>
	/// Backgrounds: 0 locked, 1 open (level 1 and every level after a played one), 2 played.
	/// </summary>
	int GetIconState(int levelID)
	{
		CGame pGame = GetGame();
		if (pGame.GetStars(levelID) >= 0)
			return 2;
		if ((levelID == 1) || (pGame.GetStars(levelID - 1) >= 0))
			return 1;
		return 0;
	}

	CGame GetGame()
	{
		return GameObject.FindGameObjectWithTag("Game").GetComponent<CGame>();
	}

	private void ExecuteCMD(int cmd)
	{
		CGame pGame = GetGame();
		switch (cmd)
		{
		case 0: //PLAY
			pGame.Play();
			break;
		case 1: //RESUME
			pGame.Resume();
			break;
		case 2: //SOUND
			pGame.StopMsx();
			SetMsxButton();
			break;
		case 3: //PREVIOUS PAGE
			ShowPage(iPage - 1);
			break;
		case 4: //NEXT PAGE
			ShowPage(iPage + 1);
			break;
		}
	}

	/// <summary>
	/// A tap on an open icon plays its level; on a locked one it does nothing. Button i runs
	/// command i.
	/// </summary>
	private void CheckButton(Vector3 touchPosition)
	{
		Vector3 wp = cam.ScreenToWorldPoint(touchPosition);
		Collider2D pCollider = Physics2D.OverlapPoint(new Vector2(wp.x, wp.y));

		for (int i = 0; i < pIcons.Length; i++)
		{
			if ((pIcons[i].GetComponent<Collider2D>() == pCollider) && (GetIconState(i + 1) > 0))
			{
				GetGame().SetActualLevelID(i + 1);
				GetGame().Play();
				return;
			}
		}
		for (int i = 0; i < pButtons.Length; i++)
		{
			if (pButtons[i].GetComponent<Collider2D>() == pCollider)
			{
				ExecuteCMD(i);
				break;
			}
		}
	}
}
