/*
 * Level-select icon. Init places it, writes the level number as three digit sprites, shows the
 * first `stars` of its three star objects, and picks a background sprite by state and an icon
 * sprite by iconID.
 */
using UnityEngine;
using UnityEngine.UI;

public class CIcon : MonoBehaviour
{
    public Sprite[] pBackgroundsSprite;

	public Sprite[] pNumbersSprite;

	public GameObject pIcon;

	public GameObject[] pNumbers;

    public GameObject[] pStars;

	public Sprite[] pIconsSprite;

	int iIconID;

	


    void Start()
    {
    }

    void Update()
    {
    }
	public void SetState(int state)
	{
		gameObject.GetComponent<SpriteRenderer>().sprite = pBackgroundsSprite[state];
	}

	
	public void SetStars(int stars)
	{
        for (int i = 0; i < 3; i++)
        {
            if (i < stars)
                pStars[i].SetActive(true);
            else
                pStars[i].SetActive(false);
        }
	}

	public void Init(Vector3 pos, int iconID, int levelID, int state, int stars)
	{
		iIconID=iconID;

		gameObject.transform.localPosition = pos;

		// Set level number
		int t = levelID;
		int digit = 0;
		int divisor = 100;
		for (int i = 0; i < 3; i++)
		{
			digit = t / divisor;
			if ((digit >= 0) && (digit < 10))
				pNumbers[i].GetComponent<SpriteRenderer>().sprite = pNumbersSprite[digit];

			t -= digit * divisor;
			divisor /= 10;
		}

        SetStars(stars);

		SetState(state);
		// iconID counts from 1: icon 1 uses pIconsSprite[0].
		pIcon.GetComponent<SpriteRenderer>().sprite=pIconsSprite[iIconID-1];

	}

}
