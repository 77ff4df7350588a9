/*
 * Draggable tile whose look follows iState: small view at rest, big view, selected view drawn
 * above the rest while dragged, or shadow view beneath. Each view picks its sprite from its array
 * by iSpriteID and sets a sorting order. The board sets the tile up with Init or InitShadow, drags
 * it with Get and Move, and ends with Use or Drop. CheckTouch tests taps against the size of the
 * current view.
 */
using UnityEngine;

public class CItem : MonoBehaviour
{
	//
	// Static Variables
	//
	static int TAPPED_ORDER = 7;
	/// <summary>
	/// Selected tiles (order 7) draw over resting ones (6), which draw over shadows (5).
	/// </summary>
	static int BASIC_ORDER = 6;
	static int SHADOW_ORDER = 5;
	static float TAP_OFFSET = 0.5f;
	const int BIG_VIEW = 1;
	const int SELECTED_VIEW = 2;
	const int SHADOW_VIEW = 3;
	const int SMALL_VIEW = 0;


	public AudioClip click;

	//
	// Variables
	//
	float fTapOffset = 0f;

	public Sprite[] pSmallSprites;

	public Sprite[] pBigSprites;

	public Sprite[] pShadowSprite;

	int iState;

	int iTileID;

	int iSpriteID;

	Vector2 smallTilePos = new Vector2(0, 0);

	Vector3 smallSize = new Vector3(0, 0, 0);

	Vector3 bigSize = new Vector3(0, 0, 0);

	private void SfxPlay()
	{
		GameObject pGame = GameObject.FindGameObjectWithTag("Game");
		if (pGame.GetComponent<CGame>().GetSoundActive())
			if (!GetComponent<AudioSource>().isPlaying)
			{
				GetComponent<AudioSource>().clip = click;
				GetComponent<AudioSource>().Play();
			}
	}


	//
	// Start & Update
	//

	void Start()
	{
	}

	void Update()
	{
	}

	//
	// Functions
	//

	public int GetLogicID()
	{
		return iSpriteID;
	}

	public int GetTileID()
	{
		return iTileID;
	}

	public void Use()
	{
		SfxPlay();
		iState = BIG_VIEW;
		SetSprite();
	}

	public void Move(Vector3 wp)
	{
		Vector3 localPosition = gameObject.transform.localPosition;
		localPosition.x = wp.x;
		// The tile is raised by fTapOffset above the pointer so it stays visible, and its y is
		// capped at 11.36.
		localPosition.y = wp.y + fTapOffset;
		if (localPosition.y > 11.36f)
		{
			localPosition.y = 11.36f;
		}
		gameObject.transform.localPosition = localPosition;
	}

	public Vector3 GetSmallSize()
	{
		return smallSize;
	}

	public Vector3 GetSize()
	{
		return bigSize;
	}

	public Vector3 GetPosition()
	{
		return gameObject.transform.localPosition;
	}

	public void Drop()
	{
		iState = SMALL_VIEW;
		SetSprite();
		Vector3 localPosition = gameObject.transform.localPosition;
		localPosition.x = smallTilePos.x;
		localPosition.y = smallTilePos.y;
		gameObject.transform.localPosition = localPosition;
	}

	/// <summary>
	/// Only the first call of a drag plays the click and switches to the selected view; later calls
	/// while selected do nothing, so Move does the positioning.
	/// </summary>
	public void Get(Vector3 wp)
	{
		if (iState != SELECTED_VIEW)
		{
			SfxPlay();
			iState = SELECTED_VIEW;
			SetSprite();
			Vector3 localPosition = gameObject.transform.localPosition;
			localPosition.x = wp.x;
			localPosition.y = wp.y + fTapOffset;
			if (localPosition.y > 11.36f)
			{
				localPosition.y = 11.36f;
			}
			gameObject.transform.localPosition = localPosition;
		}
	}

	/// <summary>
	/// Hit test on a box centred on the tile, using the small sprite size at rest and the big size
	/// in every other view; points on the edges count as inside.
	/// </summary>
	public bool CheckTouch(Vector3 wp)
	{
		Vector3 localPosition = gameObject.transform.localPosition;
		float x = localPosition.x;
		float y = localPosition.y;
		float width = 0;
		float height = 0;
		switch (iState)
		{
		    case SMALL_VIEW:
				width = smallSize.x;
				height = smallSize.y;
				break;
			default:
				width = bigSize.x;
				height = bigSize.y;
				break;
		}

		if ((x - width / 2f <= wp.x) && (wp.x <= x + width / 2f) && (y + height / 2f >= wp.y) && (wp.y >= y - height / 2f))
		{
			return true;
		}
		return false;
	}

	void SetSprite()
	{
		Sprite image = pSmallSprites[iSpriteID];
		int sortingOrder = BASIC_ORDER;

		switch (iState)
		{
		    case SMALL_VIEW:
				image = pSmallSprites[iSpriteID];
				sortingOrder = BASIC_ORDER;
				break;
			case BIG_VIEW:
				image = pBigSprites[iSpriteID];
				sortingOrder = BASIC_ORDER;
				break;
			case SELECTED_VIEW:
				image = pBigSprites[iSpriteID];
				sortingOrder = TAPPED_ORDER;
				break;
			case SHADOW_VIEW:
				image = pShadowSprite[iSpriteID];
				sortingOrder = SHADOW_ORDER;
				break;
		}
		gameObject.GetComponent<SpriteRenderer>().sprite = image;
		gameObject.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;


	}
	
	/// <summary>
	/// Shadows sit at smallPos without the half-size centring that Init applies, and fTapOffset is
	/// not set here.
	/// </summary>
	public void InitShadow(int tileID, int spriteID, Vector2 smallPos, Vector2 bigPos)
	{
		iState = SHADOW_VIEW;
		smallTilePos = smallPos;

		iSpriteID = spriteID;
		iTileID = tileID;

		smallSize = pSmallSprites[iSpriteID].bounds.size;
		bigSize = pBigSprites[iSpriteID].bounds.size;
		Vector3 localPosition = gameObject.transform.localPosition;
		localPosition.x = smallPos.x;
		localPosition.y = smallPos.y;
		gameObject.transform.localPosition = localPosition;
		SetSprite();
	}

    public void SetRestPos(Vector2 pos)
    {
		smallTilePos = pos;
    }

	/// <summary>
	/// smallPos is taken as the slot's corner, and the tile is centred by adding half the small
	/// sprite size: a 1x1 sprite at (2,3) is placed at (2.5,3.5), while smallTilePos keeps (2,3)
	/// for Drop. fTapOffset becomes the big sprite's height.
	/// </summary>
	public void Init(int tileID, int spriteID, Vector2 smallPos, Vector2 bigPos)
	{
		iState = SMALL_VIEW;
		smallTilePos = smallPos;

		iSpriteID = spriteID;
		iTileID = tileID;

		smallSize = pSmallSprites[iSpriteID].bounds.size;
		bigSize = pBigSprites[iSpriteID].bounds.size;
		fTapOffset = bigSize.y;

		smallPos.x += smallSize.x / 2;
		smallPos.y += smallSize.y / 2;

		Vector3 localPosition = gameObject.transform.localPosition;
		localPosition.x = smallPos.x;
		localPosition.y = smallPos.y;
		gameObject.transform.localPosition = localPosition;
		SetSprite();
		
	}
}
