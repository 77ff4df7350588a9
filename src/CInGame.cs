/*
 * Links the in-game panel to the board and the menu: Play starts a new board game, and BackToMain
 * activates and shows the menu.
 */
using UnityEngine;

//InGame logic
public class CInGame : MonoBehaviour
{
    public GameObject menu;

	public GameObject pBoard;


    private float DegToRad(float deg)
    {
        float pi = 3.1415926535897932384626433832795f;
        return (pi / 180.0f) * deg;
    }
       
    void Start()
    {

    }
    
    void Update()
    {

    }

    public void BackToMain()
    {
        menu.SetActive(true);
        menu.GetComponent<CMenu>().Show();
    }

    private void Anim()
    {

    }

    public void Resume()
    {

    }

    public void PlayAgain()
    {
    }

    public void Play()
    {
		pBoard.GetComponent<CBoard>().NewGame();
    }
	public void Hide()
	{
	}
	public void Show()
	{
	}
}
