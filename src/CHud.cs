/*
 * In-game HUD. When the mouse button is released, it converts the point to world space and, if the
 * collider there is one of its button colliders, runs that button's command on the board and plays
 * a click when sound is on. It also shows up to three stars and a three-digit level number.
 */
using UnityEngine;
using UnityEngine.UI;

//InGame HUD

public class CHud : MonoBehaviour
{

    public GameObject[] pButtons;

    public Collider2D[] pColliders;

    public GameObject[] pStars;

	public GameObject[] pLevelNumbers;

	public Sprite[] pDigitsSprite;

    public AudioClip click;

    public Camera cam;

    int iStars;


    void Start()
    {
        SetStars(3);
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            CheckButton(Input.mousePosition);
        }
    }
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
	/// <summary>
	/// Writes the hundreds, tens and units digits into the three sprites, so 47 gives 0, 4, 7. A
	/// hundreds digit of 10 or more (IDs from 1000 up) leaves that sprite unchanged.
	/// </summary>
	public void SetLevelID(int levelID)
	{
		int t = levelID;
		int digit = 0;
		int divisor = 100;
		for (int i = 0; i < 3; i++)
		{
			digit = t / divisor;
			if ((digit >= 0) && (digit < 10))
				pLevelNumbers[i].GetComponent<SpriteRenderer>().sprite = pDigitsSprite[digit];

			t -= digit * divisor;
			divisor /= 10;
		}
	}

    void ShowStars(int stars)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i < stars)
                pStars[i].SetActive(true);
            else
                pStars[i].SetActive(false);
        }
    }
    public void SetStars(int stars)
    {
        iStars = stars;
        ShowStars(iStars);
    }

    public int GetStars()
    {
        return iStars;
    }
    void SubStar()
    {
        iStars--;
        if (iStars < 0)
            iStars = 0;
        ShowStars(iStars);
    }

    private void ExecuteCMD(int cmd)
    {
        GameObject pBoard = GameObject.FindGameObjectWithTag("Board");
        SfxPlay();
        switch (cmd)
        {
        // Each hint costs one star, and SubStar keeps the count from going below 0.
        case 0: //HINT
            pBoard.GetComponent<CBoard>().UseHint();
            SubStar();
            break;
        case 1: //RESTART
            pBoard.GetComponent<CBoard>().Restart();
            break;
        case 2: //EXIT
            pBoard.GetComponent<CBoard>().BackToMain();
            break;
        }
    }
    private void CheckButton(Vector3 touchPosition)
    {
        Vector3 wp = cam.ScreenToWorldPoint(touchPosition);
        Vector2 touchPos = new Vector2(wp.x, wp.y);

        // Collider index i selects command i (0 hint, 1 restart, 2 exit), so pColliders must line
        // up with pButtons. Only the single collider that OverlapPoint returns is compared.
        for (int i = 0; i < pButtons.Length; i++)
        {
            if (pColliders[i] == Physics2D.OverlapPoint(touchPos))
            {
                ExecuteCMD(i);
                break;
            }
        }
    }
    public void SaveHScore()
    {
    }
	public void SetScores(int score)
	{
	}
	public void Reset()
	{

	}



}
