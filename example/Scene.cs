/*
 * Builds the whole game scene and returns its camera. After an engine reset it creates inactive
 * prefabs for tiles, frames and level icons. It then creates the Game object, whose CGame holds
 * the splash, the fader, a hidden GameSystem with the main menu and the in-game HUD and board, and
 * a hidden rate dialog. The helpers below make named blank sprites, objects with an optional
 * renderer, rows of three objects and colliders sized to a sprite.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// The host's part of the scene: the objects a scene would hold, with their public fields wired.
/// Every sprite is a blank placeholder with a name and a size. Lower z lies in front for taps.
/// </summary>
public static class Scene
{
	const int TILE_KINDS = 10;

	public static Camera Build(string dataPath, int width, int height)
	{
		// Clearing every object first means a second Build starts from an empty world rather than
		// adding a second Game object that tag lookups could find first.
		Engine.Reset();
		Screen.width = width;
		Screen.height = height;
		Directory.CreateDirectory(dataPath);
		// Stored as an absolute path, resolved against the working directory at Build time.
		Application.persistentDataPath = Path.GetFullPath(dataPath);

		var camObject = new GameObject("Main Camera");
		camObject.transform.localPosition = new Vector3(0, 0, -10);
		Camera cam = camObject.AddComponent<Camera>();
		var click = new AudioClip("click", 0.2f);
		// One digit set is shared by the level icons' numbers and the HUD's level number.
		Sprite[] digits = Sprites("digit_", 10, 0.5f, 0.7f);

		// Prefabs lie under an inactive holder; their copies are active.
		var prefabs = new GameObject("Prefabs");
		// Frames, tag lookups and OverlapPoint only see objects active in hierarchy, so the
		// prefabs never update and never catch taps.
		prefabs.SetActive(false);
		// Order 6 with no sprite still gives the tile a SpriteRenderer, with its sprite left
		// empty.
		CItem item = Make("Tile", prefabs, null, 0, 0, 0, 6).AddComponent<CItem>();
		item.gameObject.AddComponent<AudioSource>();
		item.click = click;
		// Each per-kind array has TILE_KINDS entries, and CBoard draws spriteID over
		// pSmallSprites.Length.
		item.pSmallSprites = Sprites("tile_small_", TILE_KINDS, 1, 1);
		item.pBigSprites = Sprites("tile_big_", TILE_KINDS, 2, 2);
		item.pShadowSprite = Sprites("shadow_", TILE_KINDS, 2, 2);
		CFrameItem frame = Make("Frame", prefabs, null, 0, 0, 0, 4).AddComponent<CFrameItem>();
		frame.pFrameSprites = Sprites("frame_", TILE_KINDS, 2.4f, 2.4f);
		GameObject iconObject = Make("Icon", prefabs, null, 0, 0, 0, 11);
		iconObject.AddComponent<Collider2D>().size = new Vector2(2.2f, 2.2f);
		CIcon icon = iconObject.AddComponent<CIcon>();
		icon.pBackgroundsSprite = new[] { Blank("icon_locked", 2.2f, 2.2f), Blank("icon_open", 2.2f, 2.2f), Blank("icon_played", 2.2f, 2.2f) };
		icon.pNumbersSprite = digits;
		// With first = 1 the names run level_1 to level_200.
		icon.pIconsSprite = Sprites("level_", 200, 1.2f, 1.2f, 1);
		icon.pIcon = Make("Picture", iconObject, null, 0, 0.2f, 0, 12);
		// Row places the digits at x -0.4, 0 and 0.4.
		icon.pNumbers = Row("Number", iconObject, null, -0.6f, 0.4f, 12);
		icon.pStars = Row("Star", iconObject, Blank("star_small", 0.5f, 0.5f), 0.9f, 0.6f, 12);

		// CBoard, CMenu and CRate reach CGame through this tag, so this object must stay active.
		var gameObject = new GameObject("Game") { tag = "Game" };
		gameObject.AddComponent<AudioSource>();
		CGame game = gameObject.AddComponent<CGame>();
		// CAds sits on the same object because it fetches CGame with GetComponent.
		gameObject.AddComponent<CAds>().gameID = "test-game-id";
		game.cam = cam;
		game.mainClip = new AudioClip("music", 120);
		game.pSplash = Make("Splash", null, Blank("splash", 12.8f, 22.8f), 0, 0, 0, 90);
		game.pFader = Make("Fader", null, Blank("fader", 12.8f, 22.8f), 0, 0, 0, 100);
		game.pGameSystem = Make("GameSystem", null, null, 0, 0, 0);
		// Inactive, so the menu and board inside it neither update nor catch taps until it is
		// switched on.
		game.pGameSystem.SetActive(false);

		// At z -1 the menu buttons lie at world z -1 and its background at -1 + 0.5 = -0.5, so
		// OverlapPoint returns the button over the background.
		game.pMainMenu = Make("MainMenu", game.pGameSystem, null, 0, 0, -1);
		game.pMainMenu.tag = "MainMenu";
		// The background gets a collider, so a tap on empty menu space hits it and matches none of
		// CMenu's icons or buttons.
		Button(Make("MenuBackground", game.pMainMenu, Blank("menu_background", 14, 24), 0, 0, 0.5f, 10));
		CMenu menu = game.pMainMenu.AddComponent<CMenu>();
		menu.pIconPrefab = iconObject;
		menu.cam = cam;
		menu.pMsxSprites = new[] { Blank("button_sound_off", 2, 2), Blank("button_sound_on", 2, 2) };
		// The order must match CMenu's command numbers: 0 play, 1 resume, 2 sound, 3 previous, 4
		// next.
		menu.pButtons = new[]
		{
			Button(Make("Play", game.pMainMenu, Blank("button_play", 2, 2), -2.4f, -8, 0, 11)),
			Button(Make("Resume", game.pMainMenu, Blank("button_resume", 2, 2), 0, -8, 0, 11)),
			Button(Make("Sound", game.pMainMenu, menu.pMsxSprites[1], 2.4f, -8, 0, 11)),
			Button(Make("Previous", game.pMainMenu, Blank("button_previous", 2, 2), -4.8f, -8, 0, 11)),
			Button(Make("Next", game.pMainMenu, Blank("button_next", 2, 2), 4.8f, -8, 0, 11)),
		};

		game.pInGame = Make("InGame", game.pGameSystem, null, 0, 0, 0);
		CInGame inGame = game.pInGame.AddComponent<CInGame>();
		inGame.menu = game.pMainMenu;
		GameObject hudObject = Make("Hud", game.pInGame, null, 0, 0, 0);
		hudObject.AddComponent<AudioSource>();
		CHud hud = hudObject.AddComponent<CHud>();
		hud.cam = cam;
		hud.click = click;
		hud.pDigitsSprite = digits;
		hud.pButtons = new[]
		{
			Button(Make("Hint", hudObject, Blank("button_hint", 1.4f, 1.4f), -4.5f, 9.5f, 0, 8)),
			Button(Make("Restart", hudObject, Blank("button_restart", 1.4f, 1.4f), -2.8f, 9.5f, 0, 8)),
			Button(Make("Exit", hudObject, Blank("button_exit", 1.4f, 1.4f), 4.5f, 9.5f, 0, 8)),
		};
		// Built from pButtons, so each collider shares its button's index.
		hud.pColliders = System.Array.ConvertAll(hud.pButtons, b => b.GetComponent<Collider2D>());
		hud.pStars = Row("Star", hudObject, Blank("star", 0.8f, 0.8f), 8, 1, 8);
		hud.pLevelNumbers = Row("Digit", hudObject, null, 9.5f, 0.6f, 8);

		GameObject boardObject = Make("Board", game.pInGame, null, 0, 0, 0);
		boardObject.tag = "Board";
		CBoard board = boardObject.AddComponent<CBoard>();
		board.pItemPrefab = item.gameObject;
		board.pFramePrefab = frame.gameObject;
		board.pHud = hudObject;
		board.pInGame = game.pInGame;
		board.cam = cam;
		inGame.pBoard = boardObject;
		// The menu reads the board's IsPlaying to decide whether Resume shows.
		menu.pBoard = boardObject;

		// At root z -2 the dialog's buttons lie at world z -2 and its background at -1.5, both in
		// front of the menu's -1.
		game.pRate = Make("Rate", null, null, 0, 4, -2);
		game.pRate.SetActive(false);
		Button(Make("RateBackground", game.pRate, Blank("rate_background", 10, 8), 0, 0, 0.5f, 20));
		CRate rate = game.pRate.AddComponent<CRate>();
		rate.cam = cam;
		rate.pButtons = new[]
		{
			Button(Make("RateNow", game.pRate, Blank("button_rate", 3, 1.5f), -2, -2, 0, 21)),
			Button(Make("Later", game.pRate, Blank("button_later", 3, 1.5f), 2, -2, 0, 21)),
		};
		return cam;
	}

	static Sprite Blank(string name, float width, float height)
	{
		return new Sprite(name, width, height);
	}

	static Sprite[] Sprites(string name, int count, float width, float height, int first = 0)
	{
		var sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
			sprites[i] = Blank(name + (first + i), width, height);
		return sprites;
	}

	/// <summary>An object under parent at a local position, drawn with sprite when one is given.</summary>
	static GameObject Make(string name, GameObject parent, Sprite sprite, float x, float y, float z, int order = 0)
	{
		var o = new GameObject(name);
		o.transform.localPosition = new Vector3(x, y, z);
		// The stub's parent setter keeps localPosition, so x, y and z stay relative to the parent.
		o.transform.parent = parent?.transform;
		// A null sprite with order 0 gives a plain holder with no renderer.
		if (sprite != null || order > 0)
		{
			SpriteRenderer renderer = o.AddComponent<SpriteRenderer>();
			renderer.sprite = sprite;
			renderer.sortingOrder = order;
		}
		return o;
	}

	/// <summary>Three drawn objects in a row at height y, step apart.</summary>
	static GameObject[] Row(string name, GameObject parent, Sprite sprite, float y, float step, int order)
	{
		var row = new GameObject[3];
		for (int i = 0; i < 3; i++)
			row[i] = Make(name + i, parent, sprite, (i - 1) * step, y, 0, order);
		return row;
	}

	/// <summary>Gives a drawn object a collider the size of its sprite.</summary>
	static GameObject Button(GameObject o)
	{
		// Needs an object made with a sprite; without one the renderer or its sprite is null and
		// this line throws.
		Sprite sprite = o.GetComponent<SpriteRenderer>().sprite;
		o.AddComponent<Collider2D>().size = new Vector2(sprite.bounds.size.x, sprite.bounds.size.y);
		return o;
	}
}
