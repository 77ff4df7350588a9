using UnityEngine;

//Rate dialog

public class CRate : MonoBehaviour
{
	// 0 rate, 1 later
	public GameObject[] pButtons;

	public Camera cam;

	void Start()
	{
	}

	void Update()
	{
		if (Input.GetMouseButtonUp(0))
		{
			CheckButton(Input.mousePosition);
		}
	}

	/// <summary>
	/// The dialog is up; its title and text go to the log, since the engine draws no text here.
	/// </summary>
	public void Show()
	{
		CGame pGame = GameObject.FindGameObjectWithTag("Game").GetComponent<CGame>();
		Debug.Log(pGame.RateTitle + ": " + pGame.RateDiscription);
	}

	/// <summary>
	/// Rate marks the game rated and opens the store page, later puts the prompt off; either
	/// closes the dialog.
	/// </summary>
	private void CheckButton(Vector3 touchPosition)
	{
		Vector3 wp = cam.ScreenToWorldPoint(touchPosition);
		Collider2D pCollider = Physics2D.OverlapPoint(new Vector2(wp.x, wp.y));

		for (int i = 0; i < pButtons.Length; i++)
		{
			if (pButtons[i].GetComponent<Collider2D>() == pCollider)
			{
				GameObject pGame = GameObject.FindGameObjectWithTag("Game");
				pGame.GetComponent<CGame>().RateAndroid(i == 0 ? 1 : 0);
				gameObject.SetActive(false);
				break;
			}
		}
	}
}
