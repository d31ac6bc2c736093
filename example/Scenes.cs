/*
 * Builds the menu and game scenes in code when the engine loads them. Each builder makes a fresh
 * sprite collection and a camera, then the objects whose public fields the scripts read. Objects
 * made with prefab true are not live: they get no messages and wait to be copied by Instantiate,
 * as MainController does with its highscore pieces. Objects made with prefab false wake as each
 * component is added. Small helpers stack components: Object places a GameObject, Sprite adds art
 * and an optional box, Floating and Pinned add motion, and Button wires its images and press
 * sound.
 */
using UnityEngine;

/// <summary>
/// Builds the game's two scenes in code, the work the engine's scene files would do: objects, their
/// components and every field the scripts read. Art is blank: sprites are only names.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The names are used as keys for RegisterScene. Host.Start loads MENU.
	/// </summary>
	public const string MENU = "1_Menu";
	public const string GAME = "2_Game";

	/// <summary>
	/// Sprite reads this field. Each builder replaces it first, so a scene's sprites share that
	/// scene's collection.
	/// </summary>
	static tk2dSpriteCollectionData collection;

	public static void Register()
	{
		// Registering only stores the builder. Nothing is built until a level with that name
		// loads.
		Engine.RegisterScene(MENU, BuildMenu);
		Engine.RegisterScene(GAME, BuildGame);
	}

	static void BuildMenu()
	{
		collection = new tk2dSpriteCollectionData();
		// The camera comes first, so it is the first live object with a Camera, the one
		// Camera.main returns. Its z of -10 sits in front of the sprites at z 0.
		Object(false, "Main Camera", 0, 0).AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);

		GameObject music = Object(false, "BackgroundMusic", 0, 0);
		AudioSource source = music.AddComponent<AudioSource>();
		source.clip = Clip("bg_music");
		source.loop = true;
		// The object is live, so BackgroundMusic.Awake runs inside AddComponent and reads the
		// AudioSource with GetComponent. That is why the source has to be added first. When the
		// menu is loaded again, the kept instance makes this new copy destroy itself.
		music.AddComponent<BackgroundMusic>();

		Object(false, "MoPubAdQuitOnExit", 0, 0).AddComponent<MoPubAdQuitOnExit>();

		GameObject pigeon = Sprite(false, "PigeonMenu", -300, -150, "pigeon_menu");
		pigeon.AddComponent<PigeonMenu>().pigeonSound = Clip("pigeon_coo");

		// Menu buttons are live and placed in world units. Each gets the 200 by 100 box that
		// Button gives.
		Button<BtnPlay>(false, 200, 150, "btn_play");
		Button<BtnSoundMenu>(false, 200, 0, "btn_sound");
		Button<BtnAchivements>(false, 200, -150, "btn_achivements");
		Button<BtnLeaderboard>(false, 400, -150, "btn_leaderboard");
		Button<BtnInfo>(false, 560, 300, "btn_info");
	}

	static void BuildGame()
	{
		collection = new tk2dSpriteCollectionData();
		GameObject cam = Object(false, "Main Camera", 0, 0);
		cam.AddComponent<Camera>();
		// The CameraController is added to the same object as the Camera.
		cam.AddComponent<CameraController>();
		cam.transform.position = new Vector3(0, 0, -10);

		BuildMainController();
		BuildPigeon();
		BuildBackground();

		CookiesController cookies = Object(false, "CookiesController", 0, 0).AddComponent<CookiesController>();
		// Cookies and pills are prefabs with a speedX of 0 and a 40 by 40 box, for
		// CookiesController to copy.
		cookies.cookieObject = Floating(Sprite(true, "Cookie", 0, 0, "cookie", 40, 40));
		cookies.cookieObject.AddComponent<Cookie>().soundEating = Clip("eat");
		cookies.ecstasyPill = Floating(Sprite(true, "EcstasyPill", 0, 0, "ecstasy_pill", 40, 40));
		cookies.ecstasyPill.AddComponent<EcstasyPill>().soundEating = Clip("pill");

		// Pinned objects are built at 0,0, and RelativeToCamera keeps them at their margins from
		// the camera.
		Pinned(Button<BtnPauseGame>(false, 0, 0, "btn_pause"), 560, 290);
		// A margin of -740 is 100 past the left edge at -640, so the drop button starts off screen
		// until MainController.ShowDropButton asks it to move.
		Pinned(Button<BtnDrop>(false, 0, 0, "btn_drop"), -740, -260);

		GameObject indicator = Object(false, "CookieIndicator", 0, 0);
		tk2dClippedSprite clipped = indicator.AddComponent<tk2dClippedSprite>();
		clipped.Collection = collection;
		clipped.SetSprite("cookie_indicator");
		// A clip height of 0 shows none of the indicator at the start.
		// MainController.UpdateCookieIndicator later passes it the eaten fraction, for example 3
		// of 10 as 0.3.
		clipped.ClipRect = new Rect(0, 0, 1, 0);
		CookieIndicator cookieIndicator = indicator.AddComponent<CookieIndicator>();
		cookieIndicator.marginX = -540;
		cookieIndicator.marginY = -300;

		// The text starts empty, and AchivementText sets it on every Update.
		GameObject achivementText = Pinned(Text(false, "AchivementText", ""), 0, 320);
		achivementText.AddComponent<AchivementText>();
	}

	static void BuildMainController()
	{
		GameObject main = Object(false, "MainController", 0, 0);
		main.AddComponent<AudioSource>();
		main.AddComponent<ActivitiesStack>();
		main.AddComponent<AchivementsCtrl>().achivementCompleted = Clip("achivement_completed");
		main.AddComponent<DiamondsCtrl>();

		// Every piece of these menus is a prefab, so nothing appears until a menu copies its
		// pieces in.
		EndMenu end = main.AddComponent<EndMenu>();
		end.menuEndObject = Pinned(Sprite(true, "MenuEnd", 0, 0, "menu_end"), 0, 0);
		end.headerTextObject = Pinned(Text(true, "TxtHeader", "Game over"), 0, 280);
		end.txtScoreObject = Pinned(Text(true, "TxtScore", ""), -200, 120);
		end.txtHighscoreObject = Pinned(Text(true, "TxtHighscore", ""), 200, 120);
		// The names Diamond and TxtDiamonds recur across menus. Host.Find returns the newest of
		// them.
		end.diamondObject = Pinned(Sprite(true, "Diamond", 0, 0, "diamond"), -40, 0);
		end.diamondTextObject = Pinned(Text(true, "TxtDiamonds", ""), 40, 0);
		end.menuEndBtnRestartObject = Pinned(Button<BtnRepeatGame>(true, 0, 0, "btn_repeat"), -250, -200);
		end.menuEndBtnLeaderboardObject = Pinned(Button<BtnLeaderboard>(true, 0, 0, "btn_leaderboard"), 0, -200);
		end.menuEndBtnMenuObject = Pinned(Button<BtnMenuGame>(true, 0, 0, "btn_menu"), 250, -200);

		SaveMenu save = main.AddComponent<SaveMenu>();
		save.menuBgObject = Pinned(Sprite(true, "MenuSave", 0, 0, "menu_save"), 0, 0);
		save.btnSaveObject = Pinned(Button<BtnSaveMe>(true, 0, 0, "btn_save_me"), -150, -100);
		save.btnFinishObject = Pinned(Button<BtnFinishGame>(true, 0, 0, "btn_finish"), 150, -100);
		save.btnDiamondIconObject = Pinned(Sprite(true, "Diamond", 0, 0, "diamond"), -40, 100);
		save.btnDiamondTextObject = Pinned(Text(true, "TxtDiamonds", ""), 40, 100);

		BuyMenu buy = main.AddComponent<BuyMenu>();
		buy.menuBgObject = Pinned(Sprite(true, "MenuBuy", 0, 0, "menu_buy"), 0, 0);
		buy.headerTextObject = Pinned(Text(true, "TxtHeader", "Buy diamonds"), 0, 280);
		// The seven buy buttons share one image and differ only in idBuy and their margins: four
		// on the upper row and three on the lower.
		buy.btnBuy10Object = BuyButton("diamonds_10", -450, 120);
		buy.btnBuy50Object = BuyButton("diamonds_50", -150, 120);
		buy.btnBuy200Object = BuyButton("diamonds_200", 150, 120);
		buy.btnBuy800Object = BuyButton("diamonds_800", 450, 120);
		buy.btnBuy4000Object = BuyButton("diamonds_4000", -300, -60);
		buy.btnBuy16000Object = BuyButton("diamonds_16000", 0, -60);
		buy.btnBuy100000Object = BuyButton("diamonds_100000", 300, -60);
		buy.btnOkObject = Pinned(Button<BtnOk>(true, 0, 0, "btn_ok"), 0, -250);

		NewAchivementMenu achivement = main.AddComponent<NewAchivementMenu>();
		achivement.fanfareSnd = Clip("fanfare");
		achivement.menuBgObject = Pinned(Sprite(true, "MenuAchivement", 0, 0, "menu_achivement"), 0, 0);
		achivement.headerTextObject = Pinned(Text(true, "TxtHeader", "New achivement!"), 0, 280);
		achivement.achivementObject = Pinned(Sprite(true, "Achivement", 0, 0, "achivement_1"), 0, 60);
		achivement.textGetTwoDiamondsObject = Pinned(Text(true, "TxtGetTwoDiamonds", "+2"), -300, -240);
		achivement.diamondIconObject = Pinned(Sprite(true, "Diamond", 0, 0, "diamond"), 0, 0);
		achivement.btnOkObject = Pinned(Button<BtnOk>(true, 0, 0, "btn_ok"), 250, -240);

		MainController mainCtrl = main.AddComponent<MainController>();
		mainCtrl.highscoreBgObject = Pinned(Sprite(true, "MenuHighscore", 0, 0, "menu_highscore"), 0, 0);
		mainCtrl.highscoreHeaderTextObject = Pinned(Text(true, "TxtHeader", "New highscore! +1 diamond"), 0, 100);
		// MainController keeps the highscore pieces only as prefabs. GoToNewHighscoreMenu makes
		// the live copies.
		mainCtrl.highscoreBtnOkObject = Pinned(Button<BtnOk>(true, 0, 0, "btn_ok"), 0, -100);
	}

	static void BuildPigeon()
	{
		// The pigeon is live and starts at (-325, -330) with a 100 by 80 box for triggers.
		GameObject go = Sprite(false, "Pigeon", -325, -330, "pigeon_fly2", 100, 80);
		// The clip library holds Eat, Fly and Walk in that order.
		Animator(go, "Eat", "Fly", "Walk");
		go.AddComponent<AudioSource>();
		Pigeon pigeon = go.AddComponent<Pigeon>();
		pigeon.flappingSnd = Clip("flapping");
		pigeon.voiceSnd = Clip("pigeon_voice");
		pigeon.breakNectSnd = Clip("break_neck");
		pigeon.hitSnd = Clip("pigeon_hit");
	}

	static void BuildBackground()
	{
		BackgroundController bg = Object(false, "BackgroundController", 0, 0).AddComponent<BackgroundController>();
		bg.splashSnd = Clip("splash");
		bg.dropSnd = Clip("drop");
		// The sidewalk is given no width, so it has no box and takes part in no triggers.
		bg.sidewalkObject = Sprite(true, "Sidewalk", 0, 0, "sidewalk");
		bg.crumbsObject = Floating(Sprite(true, "Crumbs", 0, 0, "crumbs"));
		bg.pointsEarnedObject = Floating(Text(true, "PointsEarned", ""));
		// Each cloud array holds prefabs of one kind, for BackgroundController to choose from.
		bg.cloudsObjects = new GameObject[] { Floating(Sprite(true, "Cloud", 0, 0, "cloud_1")), Floating(Sprite(true, "Cloud", 0, 0, "cloud_2")) };
		bg.cloudsSecondObjects = new GameObject[] { Floating(Sprite(true, "CloudSecond", 0, 0, "cloud_second")) };
		bg.starsObjects = new GameObject[] { Floating(Sprite(true, "Star", 0, 0, "star")) };
		bg.pigeonsPoo = Floating(Sprite(true, "PigeonsPoo", 0, 0, "poo", 30, 30));
		bg.pigeonsPoo.AddComponent<PigeonsPoo>();
		bg.sidewalkStain = Floating(Sprite(true, "SidewalkStain", 0, 0, "sidewalk_stain"));

		GameObject explosion = Sprite(true, "Explosion", 0, 0, "explosion");
		explosion.AddComponent<Renderer>();
		explosion.AddComponent<ExplosionObject>().explosionSnd = Clip("explosion");

		// The person drifts with a speedX of -1 and has a tall 80 by 200 box.
		GameObject person = Floating(Sprite(true, "Person", 0, 0, "person", 80, 200), -1);
		Animator(person, "Walk");
		Person personCtrl = person.AddComponent<Person>();
		personCtrl.splashSnd = Clip("splash");
		personCtrl.stainObject = Sprite(true, "PersonStain", 0, 0, "person_stain");
		// Each stain carries a Follower; the plane's two stains below are set up the same way.
		personCtrl.stainObject.AddComponent<Follower>();

		// The plane drifts at -5, the fastest of the background objects. Enemy gives it a Renderer
		// and the shared explosion prefab.
		GameObject plane = Enemy(Floating(Sprite(true, "Plane", 0, 0, "plane", 500, 150), -5), explosion);
		PlaneCtrl planeCtrl = plane.AddComponent<PlaneCtrl>();
		planeCtrl.splashSnd = Clip("splash");
		planeCtrl.goindDownSnd = Clip("plane_going_down");
		planeCtrl.stainFrontObject = Sprite(true, "PlaneStainFront", 0, 0, "plane_stain_front");
		planeCtrl.stainFrontObject.AddComponent<Follower>();
		planeCtrl.stainTopObject = Sprite(true, "PlaneStainTop", 0, 0, "plane_stain_top");
		planeCtrl.stainTopObject.AddComponent<Follower>();

		// bgObjects and bgObjectsPosition are parallel: the position at index i belongs to the
		// object at index i. For example, the plane at index 1 goes with y 900. Adding an object
		// needs a matching position.
		bg.bgObjects = new GameObject[] { person, plane, Bird("BoldEagle", explosion), Bird("BadPigeon", explosion) };
		bg.bgObjectsPosition = new Vector3[] { new Vector3(0, -230), new Vector3(0, 900), new Vector3(0, 450), new Vector3(0, 150) };
		// bgObjectsSecond pairs with bgObjectsPositionSecond by index in the same way.
		bg.bgObjectsSecond = new GameObject[] { Floating(Sprite(true, "House", 0, 0, "house")), Floating(Sprite(true, "Tree", 0, 0, "tree")) };
		bg.bgObjectsPositionSecond = new Vector3[] { new Vector3(0, -100), new Vector3(0, -150) };
	}

	static GameObject Bird(string name, GameObject explosion)
	{
		// Both the sprite name and the hit sprite name come from the lower-cased name: "BoldEagle"
		// gives "boldeagle" and "boldeagle_hit". Birds drift at -3.
		GameObject go = Enemy(Floating(Sprite(true, name, 0, 0, name.ToLower(), 120, 80), -3), explosion);
		Animator(go, "Fly");
		Bird bird = go.AddComponent<Bird>();
		bird.hitSprite = name.ToLower() + "_hit";
		bird.splashSnd = Clip("splash");
		return go;
	}

	static GameObject Enemy(GameObject go, GameObject explosion)
	{
		go.AddComponent<Renderer>();
		go.AddComponent<EnemyObject>().explosionObject = explosion;
		return go;
	}

	static GameObject BuyButton(string idBuy, float marginX, float marginY)
	{
		// Because the button is a prefab, no Awake has run yet, so idBuy is already set when a
		// copy first wakes.
		GameObject go = Pinned(Button<BuyButton>(true, 0, 0, "btn_buy"), marginX, marginY);
		go.GetComponent<BuyButton>().idBuy = idBuy;
		return go;
	}

	/// <summary>
	/// The object is named after T, so BtnPlay gives "BtnPlay". T must be a Button or a ButtonGame,
	/// because the else branch assumes a ButtonGame.
	/// </summary>
	static GameObject Button<T>(bool prefab, float x, float y, string image) where T : TouchableObject, new()
	{
		GameObject go = Sprite(prefab, typeof(T).Name, x, y, image, 200, 100);
		T touchable = go.AddComponent<T>();
		Button button = touchable as Button;
		ButtonGame buttonGame = touchable as ButtonGame;
		if (button != null) {
			button.buttonImg = image;
			// The pressed image adds "_pressed", so "btn_play" becomes "btn_play_pressed".
			button.buttonImgPressed = image + "_pressed";
			button.pressButtonSound = Clip("button_press");
		} else {
			buttonGame.buttonImg = image;
			buttonGame.buttonImgPressed = image + "_pressed";
			buttonGame.pressButtonSound = Clip("button_press");
		}
		return go;
	}

	static GameObject Object(bool prefab, string name, float x, float y)
	{
		// A live GameObject joins the frame loop and wakes each MonoBehaviour as it is added. A
		// prefab from Engine.CreatePrefab does neither.
		GameObject go = prefab ? Engine.CreatePrefab(name) : new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>A sprite, with a box collider of width by height when they are given.</summary>
	static GameObject Sprite(bool prefab, string name, float x, float y, string image, float width = 0, float height = 0)
	{
		GameObject go = Object(prefab, name, x, y);
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		sprite.Collection = collection;
		sprite.SetSprite(image);
		// A width of 0, the default, adds no box, and then the height is ignored.
		if (width > 0) {
			go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		}
		return go;
	}

	static GameObject Text(bool prefab, string name, string text)
	{
		GameObject go = Object(prefab, name, 0, 0);
		go.AddComponent<tk2dTextMesh>().text = text;
		return go;
	}

	static GameObject Floating(GameObject go, float speedX = 0)
	{
		// speedX defaults to 0. The enemies and the person pass negative values.
		go.AddComponent<FloatingObject>().speedX = speedX;
		return go;
	}

	static GameObject Pinned(GameObject go, float marginX, float marginY)
	{
		// The margins are set after AddComponent, and RelativeToCamera reads them only when its
		// Start registers it during the first frame.
		RelativeToCamera relative = go.AddComponent<RelativeToCamera>();
		relative.marginX = marginX;
		relative.marginY = marginY;
		return go;
	}

	static void Animator(GameObject go, params string[] clips)
	{
		// Each object gets its own library, with its clips in the order given.
		tk2dSpriteAnimation library = new tk2dSpriteAnimation();
		library.clips = new tk2dSpriteAnimationClip[clips.Length];
		for (int i = 0; i < clips.Length; i++) {
			library.clips[i] = new tk2dSpriteAnimationClip(clips[i]);
		}
		go.AddComponent<tk2dSpriteAnimator>().Library = library;
	}

	static AudioClip Clip(string name)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		// Clips have only a name and a one-second length, so an AudioSource that does not loop
		// counts as playing for one second of Time.time.
		clip.length = 1;
		return clip;
	}
}
