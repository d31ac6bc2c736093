/*
 * Lays out collectible cookies in sets whose heights trace half a sine or cosine wave, and scrolls
 * them left with the pigeon. Start fills the first screen with one set. After that, FixedUpdate
 * spawns one cookie at spawnX each time distanceAll advances by cookieEvery, and starts a new set
 * after a random gap once the current set is complete. Within a set, at most one cookie is
 * replaced by an ecstasy pill.
 */
using UnityEngine;
using System.Collections.Generic;

public class CookiesController : MonoBehaviour {

/*
- Sin
- Sin inverdiad ( whole - Sin )
- Cos
- Cos inverted ( left half - Cos ) que es lo mismo que Sin alreves
*/

	private enum PositionFunction {Sin, SinNegative, Cos, CosNegative};

	public GameObject cookieObject;
	public GameObject ecstasyPill;
	
	/// <summary>
	/// Index of the next cookie in the current set. It drives both the cookie's height on the curve
	/// and the end of the set.
	/// </summary>
	private int currentCookie;

	const float minSeriesGap = 0.5f;
	const float maxSeriesGap = 1;

	public float cookiesFromY = -270;
	public float cookiesToY = 1815;
	const float minSeriesHeight = 200;
	const float maxSeriesHeight = 600;

	float currentSetFromY = -250;
	float currentSetToY = 500;

	const int cookiesInSetMin = 10;
	const int cookiesInSetMax = 30;
	const float cookieEvery = 0.05f;

	private double nextCookieAt;

	/// <summary>
	/// A set ends when currentCookie exceeds this value, so it holds cookiesInSet + 1 cookies
	/// (indices 0 to cookiesInSet) spanning the whole half wave.
	/// </summary>
	int cookiesInSet = 1;

	float finishFirstSet = 1100;

	private bool isThereEcstasyInSet;

	const float ecstasyPillProbability = 0.02f; //1-0%  100-100%
	public const float spawnX = 1200f;
	
	const float minXBackground = -760;

	private List<GameObject> cookies = new List<GameObject>();
	private float setMinY;
	private float setMaxY;
	private PositionFunction currentFunction;

	private MainController mainCtrl;
	private Pigeon pigeon;

	#region ACTUALIZACION
	
	void Start () {
		mainCtrl = MainController.Instance;
		pigeon = Pigeon.Instance;
		// The first set is laid out at once, every 50 units from 200 ahead of the pigeon up to
		// 1100. The second NextSet resets the index so spawning resumes with a fresh set from
		// distance 0.01.
		NextSet (0.01f);
		var startCookieX = pigeon.transform.position.x + 200;

		for (var x = startCookieX; x < finishFirstSet; x += 50) {
			AddNewCookie(x);
			currentCookie ++;
		}
		NextSet (0.01f);
	}

	// Update is called once per frame
	void FixedUpdate () {

		if(mainCtrl == null){
			mainCtrl = MainController.Instance;
		}

		if(pigeon == null){
			pigeon = Pigeon.Instance;
		}

		var speed = pigeon.speed;

		// The step that closes a set spawns nothing. The new set's first cookie waits until
		// distanceAll passes the random gap.
		if(currentCookie > cookiesInSet){
			var nextSetFrom = GetNextSetDistance();
			NextSet(nextSetFrom);
		} else if (mainCtrl.distanceAll > nextCookieAt) {
			AddNewCookie(spawnX);
			currentCookie ++;
			nextCookieAt += cookieEvery;
		}
		UpdateCookiesPositions(speed); 
	}

	#endregion

	void UpdateCookiesPositions(float speed){
		foreach (GameObject cookie in cookies) {
			
			if(cookie == null){
				continue;
			}
			
			var pos = cookie.transform.position;
			pos.x -= speed;

			var fo = cookie.GetComponent<FloatingObject> ();
			pos.x += fo.speedX;
			pos.y += fo.speedY;
			
			cookie.transform.position = pos;
			
			// Both cookies and pills scroll at full speed plus their own drift, so both prefabs
			// need a FloatingObject.
			if (pos.x < minXBackground) {
				Destroy(cookie);
			}			
		}
		cookies.RemoveAll(cookie => cookie == null);
	}

    void AddNewCookie(float cookieX)
    {
        var pos = new Vector3();
        pos.x = cookieX;
        pos.y = GetCookieY(currentCookie);
        pos.z = 0;
        GameObject cookie = null;
        if (!isThereEcstasyInSet)
        {
            bool isThereEcstasy = false;			
            int howManyPoints = 100;
            // This roll happens only while the set has no pill. Random.value * 100 <= 2 gives
            // about a 2% chance per cookie, and a pill takes that cookie's place.
            var ecstasyProbabilityInHowMany = ecstasyPillProbability * howManyPoints;
            var randomPoint = Random.value * howManyPoints;
            if (randomPoint <= ecstasyProbabilityInHowMany)
            {
                isThereEcstasy = true;
            }
            if (isThereEcstasy)
            {
                cookie = (GameObject)Instantiate(ecstasyPill, pos, transform.rotation);
                isThereEcstasyInSet = true;
            }
        }
        if (cookie == null)
        {
            cookie = (GameObject)Instantiate(cookieObject, pos, transform.rotation);
        }

        cookies.Add(cookie);
    }

	void NextSet(double nextCookieFrom){
		isThereEcstasyInSet = false;
		currentFunction = GetRndFunction ();
		currentCookie = 0;
		nextCookieAt = nextCookieFrom;
		cookiesInSet = GetRndCookiesInSetNmb();
		SetSeriesHeight ();
	}

	double GetNextSetDistance(){
		var gap = minSeriesGap + (maxSeriesGap-minSeriesGap)*Random.value;
		var nextSetFrom = mainCtrl.distanceAll + gap;
		return nextSetFrom;
	}
	
	int GetRndCookiesInSetNmb(){
		// Rounding 10 + 20 * Random.value gives 10 to 30, with the two ends half as likely as each
		// other count.
		var howMuchCookies = (int)Mathf.Round(cookiesInSetMin + (cookiesInSetMax-cookiesInSetMin)*Random.value);
		return howMuchCookies;
	}

	void SetSeriesHeight(){
		var height = minSeriesHeight + (maxSeriesHeight - minSeriesHeight) * Random.value;

		// The start y is drawn from cookiesFromY up to cookiesToY - height, so the top of the set
		// stays within range. For example, a height of 400 gives a start between -270 and 1415.
		var maxHeight = cookiesToY - height;
		var minHeight = cookiesFromY;

		var coef = 1;
		if(Random.value > 0.5){
			coef = -1;
		}

		currentSetFromY = minHeight  +  Random.value * (maxHeight-minHeight);

		if(currentSetFromY < minHeight){
			currentSetFromY = minHeight; 
		}

		if(currentSetFromY > maxHeight){
			currentSetFromY = maxHeight;
		}

		currentSetToY = currentSetFromY + height;
	}

	float GetCookieY(int cookiePos){
		// The fraction runs from 0 to 1 across a set, so the angle covers 0 to π. Sin rises from
		// bottom to top at mid-set and back down; SinNegative dips from top to bottom and back up;
		// Cos falls from top to bottom; CosNegative rises. In the set Start lays out, the index
		// can pass cookiesInSet and carry the curve past π.
		var fraction = (float) cookiePos/cookiesInSet;

		var rad = Mathf.PI * fraction;
		var diff = currentSetToY-currentSetFromY;

		switch (currentFunction) {
		case PositionFunction.Sin: 
			return currentSetFromY + diff * Mathf.Sin(rad);
		case PositionFunction.SinNegative:
			return currentSetFromY + diff - diff*Mathf.Sin(rad);
		case PositionFunction.Cos:
			return currentSetFromY + diff/2 + diff/2*Mathf.Cos(rad);
		case PositionFunction.CosNegative: 
			return currentSetFromY + diff/2 - diff/2*Mathf.Cos(rad);
		default:
			return currentSetFromY + diff * Mathf.Sin(rad);
		}


	}

	PositionFunction GetRndFunction(){
		int howManyFunctions = 4;
		// Rounding Random.value * 3 picks an index from 0 to 3, with the middle two twice as
		// likely as the ends. GetValues returns the values sorted by value, which here is
		// declaration order.
		var randomPoint = Mathf.Round (Random.value * (howManyFunctions-1));
		var f = (PositionFunction)System.Enum.GetValues(typeof(PositionFunction)).GetValue((int)randomPoint);		
		return f;
	}
}
