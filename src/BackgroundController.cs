/*
 * Scrolls the level's scenery each physics step: sidewalk tiles that wrap around endlessly, plus
 * clouds, stars and backdrop pieces that are spawned at the right edge and destroyed past the left
 * edge. Start lays out the tiles and fills the first screen. After that, FixedUpdate moves
 * everything left by the pigeon's speed, and CheckBgElements spawns a new piece whenever the main
 * controller's travelled distance passes that layer's next threshold. Two lists split the layers:
 * floatingElements move at full speed, and floatingSecondElements move at secondLayerSpeedRatio of
 * it. Other scripts use Instance to add score popups, poo and stains, which all join the
 * full-speed list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundController : MonoBehaviour
{
	public float PooSpeedY = -4;

	public const float POINTS_EARNED_LIFESPAN = 0.1f;
	public const float POINTS_EARNED_SPEED_Y = 4;

	public const float ADD_STAR_EVERY_MIN = 0.05f;
	public const float ADD_STAR_EVERY_MAX = ADD_STAR_EVERY_MIN+0.05f;
	public const float STAR_MIN_Y = 1796;
	public const float STAR_MAX_Y = STAR_MIN_Y+184;
	public const float STAR_MIN_SCALE = 0.2f;
	public const float STAR_MAX_SCALE = 1.8f;
	
	public const float ADD_CLOUD_EVERY_MIN = 0.1f;
	public const float ADD_CLOUD_EVERY_MAX = ADD_CLOUD_EVERY_MIN+0.05f;
	public const float CLOUD_MIN_Y = 818;
	public const float CLOUD_MAX_Y = CLOUD_MIN_Y+839;
	public const float CLOUD_MIN_SPEED_X = -0.5f;
	public const float CLOUD_MAX_SPEED_X = 0.5f;
	public const float CLOUD_MIN_SPEED_Y = -0.05f;
	public const float CLOUD_MAX_SPEED_Y = 0.05f;
	public const float CLOUD_MIN_SCALE = 0.1f;
	public const float CLOUD_MAX_SCALE = 1;
	
	public const float CLOUD_MIN_SCALE_SECOND = 0.05f;
	public const float CLOUD_MAX_SCALE_SECOND = 0.3f;
	public const float ADD_CLOUD_SECOND_EVERY_MIN = 0.05f;
	public const float ADD_CLOUD_SECOND_EVERY_MAX = ADD_CLOUD_SECOND_EVERY_MIN+0.05f;
	public const float CLOUD_MIN_SECOND_Y = 118;
	public const float CLOUD_MAX_SECOND_Y = CLOUD_MIN_SECOND_Y+1532;
	
	public const float ADD_BG_ELEMENT_EVERY_MIN = 0.6f;
	public const float ADD_BG_ELEMENT_EVERY_MAX = 0.9f;
	public const float ADD_BG_SECOND_ELEMENT_EVERY_MIN = 0.4f;
	public const float ADD_BG_SECOND_ELEMENT_EVERY_MAX = ADD_BG_SECOND_ELEMENT_EVERY_MIN+0.1f;
	
	public float secondLayerSpeedRatio = 0.3f;
	
	public const float SPAWN_FROM_INIT_X = -700;
	public const float SPAWN_X = 1200;
	
	public GameObject sidewalkObject;

	public GameObject crumbsObject;
	public GameObject pointsEarnedObject;
	public GameObject[] cloudsObjects;
	public GameObject[] cloudsSecondObjects;
	public GameObject[] bgObjects;
    public Vector3[] bgObjectsPosition;
	public GameObject[] bgObjectsSecond;
    public Vector3[] bgObjectsPositionSecond;
	public GameObject[] starsObjects;
	public GameObject pigeonsPoo;
	public GameObject sidewalkStain;

	public AudioClip splashSnd;
	public AudioClip dropSnd;
		
	/// <summary>
	/// Spawn thresholds on the distance-times-1000 scale; CheckBgElements compares each one with
	/// distanceAll*1000 and moves it ahead by a fresh random interval once it is crossed.
	/// </summary>
	double nextStarAt;
	double nextCloudAt;
	double nextCloudSecondAt;
	double nextBgElementAt;
	double nextBgSecondElementAt;

	Pigeon pigeon;

	/// <summary>
	/// Right-most sidewalk x. After initSidewalks it is -711 + 19*100 = 1189, and
	/// UpdateSidewalksPositions recomputes it every step before wrapping tiles behind it.
	/// </summary>
	float maxSidewalkX;

	const int INIT_SIDEWALKS = 20;
	const float MIN_X_SIDEWALK = -940;
	const float MIN_X_BACKGROUND = -1060;
	const float X_SIDEWALK = -711;
	const float Y_SIDEWALK = -305;
	const float WIDTH_SIDEWALK = 100;
	
	private static BackgroundController instance;
    /// <summary>
    /// Set in Awake. The getter logs an error but still returns null if no controller has woken
    /// yet.
    /// </summary>
    public static BackgroundController Instance
    {
		get 
		{
			if (instance  == null) 
			{
				Debug.LogError("BackgroundController instance does not exist");
			}
			return instance;
		}
    }

	private MainController mainCtrl;
	private List<Object> sideWalks = new List<Object>();
	/// <summary>
	/// Full-speed movers. Every entry must carry a FloatingObject, because the update reads its
	/// speeds without a check.
	/// </summary>
	private List<GameObject> floatingElements = new List<GameObject>();
	/// <summary>
	/// Slow-layer movers (second-layer clouds, second backdrop pieces and stars), with the same
	/// FloatingObject requirement.
	/// </summary>
	private List<GameObject> floatingSecondElements = new List<GameObject>();

	void Awake(){
		// Registering in Awake lets any script's Start already reach Instance.
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		mainCtrl = MainController.Instance;
		pigeon = Pigeon.Instance;
		initSidewalks();
		initBackground ();
	}

	void initBackground(){
		var fromPos = new Vector3 ();
		fromPos.x = -279;
		fromPos.y = -359;
		var crumbs = (GameObject)Instantiate(crumbsObject, fromPos, transform.rotation);
		// The crumbs sit at a fixed spot and join the full-speed list, so they scroll away with
		// the ground.
		floatingElements.Add (crumbs);

		// Spawn thresholds are scaled by 1000 like the distance they are compared with, the same
		// units as the fill loops' screen x.
		nextStarAt = GetNextStarDistance ()*1000;
		nextCloudAt = GetNextCloudDistance ()*1000;
		nextBgElementAt = GetNextBgElementDistance ()*1000;
		nextCloudSecondAt = GetNextSecondCloudDistance ()*1000;
		nextBgSecondElementAt = GetNextBgSecondElementDistance ()*1000;

		// Each fill loop places pieces from off-screen left up to the spawn edge, so the first
		// frame is already populated. For example, cloud steps of 100 to 150 give 13 to 19 clouds
		// over the 1900-unit span.
		var x = SPAWN_FROM_INIT_X;
		while (x < SPAWN_X) {
			AddCloud(x);
			var step = GetNextCloudDistance ()*1000;
			x += step;
		}
		x = SPAWN_FROM_INIT_X;
		while (x < SPAWN_X) {
			AddSecondCloud(x);
			var step = GetNextSecondCloudDistance ()*1000;
			x += step;
		}

		x = SPAWN_FROM_INIT_X;
		while (x < SPAWN_X) {
			AddStar(x);
			var step = GetNextStarDistance ()*1000;
			x += step;
		}

		x = SPAWN_FROM_INIT_X;
		while (x < SPAWN_X) {
			AddBgElement(x);
			var step = GetNextBgElementDistance ()*1000;
			x += step;
		}

		x = SPAWN_FROM_INIT_X;
		while (x < SPAWN_X) {
			AddBgSecondElement(x);
			var step = GetNextBgSecondElementDistance ()*1000;
			x += step;
		}
	}

	void initSidewalks(){
		var rot = new Quaternion();
		// Tiles are laid edge to edge, 100 units apart, starting at x = -711. The last tile placed
		// sets maxSidewalkX.
		for (var i = 0; i < INIT_SIDEWALKS; i++) {
			var pos = new Vector3();
			pos.x = X_SIDEWALK + i*WIDTH_SIDEWALK;
			pos.y = Y_SIDEWALK;
			maxSidewalkX = pos.x;
			Object clone = Instantiate(sidewalkObject, pos, rot);
			sideWalks.Add(clone);
		}
	}
	
	void FixedUpdate () {
		// Lookups that returned null in Start are retried here. While the pigeon is missing,
		// nothing scrolls or spawns.
		if(mainCtrl == null){
			mainCtrl = MainController.Instance;
		}

		if (pigeon != null) {
			var speed = pigeon.speed;
			
			UpdateSidewalksPositions(speed);
			UpdateBgElementsPositions(speed);
	        UpdateSecondBgElementsPositions(speed);
			CheckBgElements();
		} else {
			pigeon = Pigeon.Instance;
		}
	}

	void CheckBgElements(){
		// Each layer spawns at most one piece per step, at SPAWN_X, and then pushes its threshold
		// ahead by a new interval.
		double dist = mainCtrl.distanceAll*1000;
		
		if(dist > nextCloudAt){
			AddCloud(SPAWN_X);
			nextCloudAt += GetNextCloudDistance()*1000;
		}
		if(dist > nextCloudSecondAt){
			AddSecondCloud(SPAWN_X);
			// Slow-layer intervals are divided by secondLayerSpeedRatio because those pieces
			// scroll at that fraction of the speed. With 0.3, an interval of 50 to 100 becomes
			// about 167 to 333.
			nextCloudSecondAt += GetNextSecondCloudDistance()*1000/secondLayerSpeedRatio;
		}
		if(dist > nextStarAt){
			AddStar(SPAWN_X);
			nextStarAt += GetNextStarDistance()*1000/secondLayerSpeedRatio;
		}
		if(dist > nextBgElementAt){
			AddBgElement(SPAWN_X);
			nextBgElementAt += GetNextBgElementDistance()*1000;
		}
		if(dist > nextBgSecondElementAt){
			AddBgSecondElement(SPAWN_X);
			nextBgSecondElementAt += GetNextBgSecondElementDistance()*1000/secondLayerSpeedRatio;
		}
	}

	void AddBgSecondElement(float x){
		// Choose from the cached objects
		var index = Calc.GetRndPos(bgObjectsSecond);
		var original = bgObjectsSecond[index];
		
		var pos = new Vector3 ();
		pos.x = x;
		// The y comes from bgObjectsPositionSecond at the same index as the chosen object, so the
		// two arrays must match entry for entry.
		pos.y = bgObjectsPositionSecond[index].y;
		pos.z = 0;
		var element = (GameObject)Instantiate(original, pos, transform.rotation);
		floatingSecondElements.Add (element);
	}

	void AddBgElement(float x){
		// Choose from the cached objects
		var index = Calc.GetRndPos(bgObjects);
		var original = bgObjects[index];
		
		var pos = new Vector3 ();
		pos.x = x;
		// The y is read from bgObjectsPosition at the chosen index, so that array must line up
		// with bgObjects.
		pos.y = bgObjectsPosition[index].y;
		pos.z = 0;
		var element = (GameObject)Instantiate(original, pos, transform.rotation);
		floatingElements.Add (element);
	}

	void AddSecondCloud(float x){
		// Choose from the clouds cache
		var original = cloudsSecondObjects[Calc.GetRndPos(cloudsSecondObjects)];
		
		var pos = new Vector3 ();
		pos.x = x;
		pos.y = GetSecondCloudY();
		pos.z = 0;
		var scale = GetSecondCloudScale(); 
		// The scale is written onto the source object just before cloning, so the clone takes it
		// over. Each spawn overwrites it again.
		original.transform.localScale = new Vector3(scale, scale, 1);
		var cloud = (GameObject)Instantiate(original, pos, transform.rotation);

		// Setting Floating
		var floatingObject = cloud.GetComponent<FloatingObject> ();
		// These speeds are per-step drift that the position update adds on top of the scroll.
		floatingObject.speedX = GetCloudSpeedX ();
		floatingObject.speedY = GetCloudSpeedY ();

		floatingSecondElements.Add (cloud);
	}

	
	void AddCloud(float x){
		// Choose from the clouds cache
		var original = cloudsObjects[Calc.GetRndPos(cloudsObjects)];
		
		var pos = new Vector3 ();
		pos.x = x;
		pos.y = GetCloudY();
		pos.z = 0;
		var scale = GetCloudScale(); 
		original.transform.localScale = new Vector3(scale, scale, 1);
		var cloud = (GameObject)Instantiate(original, pos, transform.rotation);

		// Setting Floating
		var floatingObject = cloud.GetComponent<FloatingObject> ();
		floatingObject.speedX = GetCloudSpeedX ();
		floatingObject.speedY = GetCloudSpeedY ();

		floatingElements.Add (cloud);
	}

	void AddStar(float x){
		// Choose from the stars cache
		var original = starsObjects[Calc.GetRndPos(starsObjects)];
		
		var pos = new Vector3 ();
		pos.x = x;
		pos.y = GetStarY();
		pos.z = 0;
		var scale = GetStarScale();
		// Stars get no speeds here, so they drift by whatever the source object's FloatingObject
		// already holds.
		original.transform.localScale = new Vector3(scale, scale, 1);
		var star = (GameObject)Instantiate(original, pos, transform.rotation);		
		floatingSecondElements.Add (star);
	}

	public void AddPointsEarned(Vector3 position, long points){
		var textMesh = pointsEarnedObject.GetComponent<tk2dTextMesh> ();
		// The text is set on the source before cloning, so the clone shows these points.
		textMesh.text = points.ToString ();
		var element = (GameObject)Instantiate(pointsEarnedObject, position, transform.rotation);
		
		var floatingObject = element.GetComponent<FloatingObject> ();
		floatingObject.speedX = 0;
		floatingObject.speedY = POINTS_EARNED_SPEED_Y;
		// The popup expires 0.1 of distance later; for example, one spawned at distance 3.25 is
		// destroyed once distanceAll exceeds 3.35.
		floatingObject.lifeSpanEnd = mainCtrl.distanceAll + POINTS_EARNED_LIFESPAN;
		floatingElements.Add (element);
	}

	void UpdateSidewalksPositions(float speed){

		// Two passes run here. The first finds the right-most x after this step's move; the second
		// moves every tile and wraps any that fell below -940 to 100 past that maximum. For
		// example, with speed 5 a tile at -938 moves to -943 and is placed right after the lead
		// tile's new position.
		maxSidewalkX = MIN_X_SIDEWALK;
		foreach (GameObject sidewalk in sideWalks) {
			var pos = sidewalk.transform.position;
			var newPos = pos.x - speed;
			if(newPos > maxSidewalkX){
				maxSidewalkX = newPos;
			}
		}

		foreach (GameObject sidewalk in sideWalks) {
			var pos = sidewalk.transform.position;
			pos.x -= speed;
			if(pos.x < MIN_X_SIDEWALK){
				pos.x = maxSidewalkX + WIDTH_SIDEWALK;
			} 
			sidewalk.transform.position = pos;
		}
	}

	void UpdateSecondBgElementsPositions(float speed){
		foreach (GameObject element in floatingSecondElements) {
			
			// Entries whose objects were destroyed, here or by other code, are skipped and then
			// dropped by RemoveAll.
			if(element == null){
				continue;
			}
			
			var floatingObject = element.GetComponent<FloatingObject>();

			var pos = element.transform.position;
			// Scroll and drift are both scaled. With a ratio of 0.3 and speed 10, this layer moves
			// 3 units left per step plus 0.3 of its own speedX.
			pos.x -= speed* secondLayerSpeedRatio;
			pos.x += floatingObject.speedX * secondLayerSpeedRatio;
			pos.y += floatingObject.speedY * secondLayerSpeedRatio;
	
			element.transform.position = pos;
			
			if (pos.x < MIN_X_BACKGROUND) {
				Destroy(element);
			}
		}
		floatingSecondElements.RemoveAll(element => element == null);
	}

	void UpdateBgElementsPositions(float speed){
		foreach (GameObject element in floatingElements) {
			
			if(element == null){
				continue;
			} 
			
			var floatingObject = element.GetComponent<FloatingObject>();

			var pos = element.transform.position;
			pos.x -= speed;
			pos.x += floatingObject.speedX;
			pos.y += floatingObject.speedY;
			
			element.transform.position = pos;
			
			if (pos.x < MIN_X_BACKGROUND) {
				Destroy(element);
			}  else if(floatingObject.lifeSpanEnd > 0 && floatingObject.lifeSpanEnd < mainCtrl.distanceAll){
				Destroy(element);
			}
		}
		floatingElements.RemoveAll(element => element == null);
	}

	float GetNextStarDistance(){
		// Every getter below returns min + (max - min) * Random.value, a value in [min, max]. For
		// example, a star scale drawn with 0.5 is 0.2 + 1.6 * 0.5 = 1.0.
		float nextStarAt = ADD_STAR_EVERY_MIN + (ADD_STAR_EVERY_MAX-ADD_STAR_EVERY_MIN)*Random.value;
		return nextStarAt;
	}

	float GetStarY(){
		var y = STAR_MIN_Y + (STAR_MAX_Y-STAR_MIN_Y)*Random.value;
		return y;
	}

	float GetStarScale(){
		var s = STAR_MIN_SCALE + (STAR_MAX_SCALE-STAR_MIN_SCALE)*Random.value;
		return s;
	}

	float GetNextCloudDistance(){
		float nextCloudAt = ADD_CLOUD_EVERY_MIN + (ADD_CLOUD_EVERY_MAX-ADD_CLOUD_EVERY_MIN)*Random.value;
		return nextCloudAt;
	}

	float GetNextSecondCloudDistance(){
		float nextCloudSecondAt = ADD_CLOUD_SECOND_EVERY_MIN + (ADD_CLOUD_SECOND_EVERY_MAX-ADD_CLOUD_SECOND_EVERY_MIN)*Random.value;
		return nextCloudSecondAt;
	}

	float GetCloudY(){
		var y = CLOUD_MIN_Y + (CLOUD_MAX_Y-CLOUD_MIN_Y)*Random.value;
		return y;
	}

	float GetCloudScale(){
		var s = CLOUD_MIN_SCALE + (CLOUD_MAX_SCALE-CLOUD_MIN_SCALE)*Random.value;
		return s;
	}

	float GetSecondCloudY(){
		var y = CLOUD_MIN_SECOND_Y + (CLOUD_MAX_SECOND_Y-CLOUD_MIN_SECOND_Y)*Random.value;
		return y;
	}

	float GetSecondCloudScale(){
		var s = CLOUD_MIN_SCALE_SECOND + (CLOUD_MAX_SCALE_SECOND-CLOUD_MIN_SCALE_SECOND)*Random.value;
		return s;
	}

	float GetCloudSpeedX(){
		var s = CLOUD_MIN_SPEED_X + (CLOUD_MAX_SPEED_X-CLOUD_MIN_SPEED_X)*Random.value;
		return s;
	}
	
	float GetCloudSpeedY(){
		var s = CLOUD_MIN_SPEED_Y + (CLOUD_MAX_SPEED_Y-CLOUD_MIN_SPEED_Y)*Random.value;
		return s;
	}

	float GetNextBgElementDistance(){
		float nextBgElementAt = ADD_BG_ELEMENT_EVERY_MIN + (ADD_BG_ELEMENT_EVERY_MAX - ADD_BG_ELEMENT_EVERY_MIN)*Random.value;
		return nextBgElementAt;
	}

	float GetNextBgSecondElementDistance(){
		float nextBgSecondElementAt = ADD_BG_SECOND_ELEMENT_EVERY_MIN + (ADD_BG_SECOND_ELEMENT_EVERY_MAX - ADD_BG_SECOND_ELEMENT_EVERY_MIN)*Random.value;
		return nextBgSecondElementAt;
	}
	
	public void DropPoo() {
		if (pigeon == null) {
			pigeon = Pigeon.Instance;
		}
		var pos = pigeon.transform.position;
		var element = (GameObject)Instantiate(pigeonsPoo, pos, new Quaternion());
		FloatingObject fo = element.GetComponent<FloatingObject> ();
		// A drift of a quarter of the speed offsets the full-speed scroll, so the poo falls back
		// at three quarters of the pigeon's speed. With speed 8 and the default PooSpeedY, it
		// moves 6 left and 4 down per step.
		fo.speedX = pigeon.speed / 4;
		fo.speedY = PooSpeedY;
		floatingElements.Add (element);
		if (dropSnd != null) {
			PlaySnd(dropSnd);
		}
	}

	public void CreateSidewalkPoo(Vector3 position){
		var pooStain = (GameObject)Instantiate(sidewalkStain, position, new Quaternion());
		// The stain joins the full-speed list, so it scrolls with the ground and is removed past
		// the left edge.
		floatingElements.Add (pooStain);
		PlaySnd (splashSnd);
	}

	void PlaySnd(AudioClip audio) {
		
		bool isSoundOn = Constants.IsSoundOn();
		Camera cam = Camera.main;
		// The clip plays at the main camera's position, and only when sound is enabled and such a
		// camera exists.
		if ((cam != null) && isSoundOn) {
			AudioSource.PlayClipAtPoint(audio, cam.transform.position);					
		}
	}
}
