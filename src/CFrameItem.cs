/*
 * Shows the frame sprite picked by frameID at pos with the given sorting order. It shifts a narrow
 * sprite left and a short one down by half its size (0.6 wide → x −0.3), and a medium-width one
 * left by 0.2.
 */
using UnityEngine;

public class CFrameItem : MonoBehaviour
{
	public Sprite[] pFrameSprites;

	void Start()
	{
	}

	void Update()
	{
	}

	public void Init(int frameID, Vector2 pos, int order)
	{
		gameObject.GetComponent<SpriteRenderer>().sprite = pFrameSprites[frameID];
		gameObject.GetComponent<SpriteRenderer>().sortingOrder = order;

		Vector3 localPosition = gameObject.transform.localPosition;
		localPosition.x = pos.x;
		localPosition.y = pos.y;

		Vector3 size = pFrameSprites[frameID].bounds.size;
		if (size.x <= 0.8f)
			localPosition.x -= size.x / 2f;
		else if (size.x < 1.3f)
			localPosition.x -= 0.2f;

		if (size.y <= 0.72f)
			localPosition.y -= size.y / 2f;

		gameObject.transform.localPosition = localPosition;
	}
}
