using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest
{
	static BackgroundController Bg => BackgroundController.Instance;
	static CookiesController Cookies => Host.Find("CookiesController").GetComponent<CookiesController>();
	static float Y => Bird.transform.position.y;
	static Vector3 Cam => Camera.main.transform.position;

	/// <summary>Frames held or not, the sky cleared of enemies before each.</summary>
	static void Fly(int frames, bool hold = true)
	{
		for (int i = 0; i < frames; i++) {
			// Enemies are found by their EnemyObject component. Removing them before every frame
			// keeps an enemy that the background spawns from hitting the pigeon and cutting a
			// planned flight short.
			foreach (GameObject go in Engine.LiveObjects.Where(g => g.GetComponent<EnemyObject>() != null)) {
				Object.Destroy(go);
			}
			Engine.Frame(mouseHeld: hold);
		}
	}

	static string Sprite(string name) => Host.Find(name).GetComponent<tk2dSprite>().CurrentSpriteName;
	static float Indicator => CookieIndicator.Instance.GetComponent<tk2dClippedSprite>().ClipRect.height;
	/// <summary>
	/// The pattern is a regular expression matched against everything printed since the test began,
	/// so counts add up over the whole test.
	/// </summary>
	int Count(string line) => Regex.Matches(Output, line).Count;

	static void EatTenCookies()
	{
		for (int i = 0; i < 10; i++) {
			// Ten cookies are stacked at the pigeon's spot on the sidewalk; the 70 frames of
			// waiting let them all be eaten, which later tests check as ateCookies 10.
			Spawn(Cookies.cookieObject, -325, -330);
		}
		Host.Wait(70);
	}

	/// <summary>An enemy meets the flying pigeon, which is hit.</summary>
	static void HitByEnemy()
	{
		// bgObjects[2] acts as an enemy placed at the pigeon's own x and height, so a single held
		// frame is enough for the hit.
		Spawn(Bg.bgObjects[2], -325, Y);
		Host.Hold(1);
		Assert.True(Bird.isHit);
	}

	static void AssertAt(string name, float marginX, float marginY)
	{
		Vector3 pos = Host.Find(name).transform.position;
		// HUD elements are compared to the camera to three decimals, so they must move with the
		// camera rather than stay put in the world.
		Assert.Equal(Cam.x + marginX, pos.x, 3);
		Assert.Equal(Cam.y + marginY, pos.y, 3);
	}

	[Fact]
	public void PigeonEatsUntilHeldClimbsWalksAndDiesOnASteepLanding()
	{
		StartGame();
		// Without input the pigeon stays eating on the sidewalk at y -330, with speed 0, no
		// distance covered and the full start time.
		Host.Wait(30);
		Assert.True(Bird.isEating);
		Assert.Equal(0, Bird.speed);
		Assert.Equal(-330, Y);
		Assert.Equal(0, Main.distanceAll);
		Assert.Equal(MainController.START_TIME_MS, Main.TimeLeftMs);

		// Five held frames and then a release leave it walking on the ground at speed 5 while the
		// time starts to run down.
		Fly(5);
		Fly(20, false);
		Assert.False(Bird.isEating);
		Assert.False(Bird.isFlying);
		Assert.Equal(-330, Y);
		Assert.Equal(5, Bird.speed);
		Assert.True(Main.distanceWalk > 0);
		Assert.True(Main.TimeLeftMs < MainController.START_TIME_MS);

		Fly(25);
		float y = Y;
		// One more frame on a 60 degree heading at speed 15 raises y by 15 × sin 60°, about 12.99.
		Fly(1);
		Assert.True(Bird.isFlying);
		Assert.Equal(60, Bird.transform.eulerAngles.z, 3);
		Assert.Equal(y + 15 * Mathf.Sin(60 * Mathf.Deg2Rad), Y, 3);
		Assert.Equal(15, Bird.speed, 3);

		// Releasing for 90 frames makes it fall and land steeply enough to die, which also offers
		// BtnSaveMe.
		Fly(90, false);
		Assert.True(Bird.isDead);
		Assert.Equal(-330, Y);
		Assert.Equal("pigeon_dead", Sprite(Pigeon.Name));
		Assert.Contains("sound: break_neck", Output);
		Assert.NotNull(Host.Find("BtnSaveMe"));
	}

	[Fact]
	public void CameraFollowsThePigeonWithinItsLimitsAndPinsTheHud()
	{
		StartGame();
		// The camera starts at y -2.6 and follows the pigeon's y. Once the pigeon climbs above
		// 1597.4 the camera stays there, so 1597.4 is its upper limit.
		Assert.Equal(-2.6f, Cam.y, 3);
		Fly(40);
		Assert.Equal(Y, Cam.y, 3);
		AssertAt("BtnPauseGame", 560, 290);
		Fly(160);
		Assert.True(Y > 1597.4f && Y <= Bird.maxPositionY);
		Assert.Equal(1597.4f, Cam.y, 3);
		AssertAt("BtnPauseGame", 560, 290);
		AssertAt("CookieIndicator", -540, -300);
	}

	[Fact]
	public void SidewalksWrapAndElementsSpawnAsTheDistanceGrows()
	{
		StartGame();
		HashSet<GameObject> before = new HashSet<GameObject>(Engine.LiveObjects);
		Host.Hold(1);
		Host.Wait(200);

		// The twenty sidewalk clones, sorted by x, must sit exactly 100 apart and span from no
		// lower than -940 to past 1000 after 200 frames of walking, so tiles that fall behind are
		// moved ahead.
		List<float> tiles = Engine.LiveObjects.Where(g => g.name == "Sidewalk(Clone)").Select(g => g.transform.position.x).OrderBy(x => x).ToList();
		Assert.Equal(20, tiles.Count);
		Assert.True(tiles[0] >= -940 && tiles[19] > 1000);
		for (int i = 1; i < 20; i++) {
			Assert.Equal(100, tiles[i] - tiles[i - 1], 2);
		}
		// Objects that were not alive before the first frame count as spawned during the run.
		string[] spawned = Engine.LiveObjects.Where(g => !before.Contains(g)).Select(g => g.name).ToArray();
		Assert.Contains(spawned, n => Bg.bgObjects.Any(p => n == p.name + "(Clone)"));
		Assert.Contains("Cloud(Clone)", spawned);
		Assert.Contains("Cookie(Clone)", spawned);
	}

	[Fact]
	public void CookieGivesAPointTimeAndFillsTheIndicator()
	{
		StartGame();
		GameObject cookie = Spawn(Cookies.cookieObject, -325, -330);
		Host.Wait(1);

		Assert.True(cookie == null);
		Assert.Equal(1, Main.ateCookies);
		Assert.Equal(1, Main.points);
		// One cookie sets the time left to exactly 10200 ms and fills one tenth of the indicator's
		// clip height, one step of the ten needed for a drop.
		Assert.Equal(10200, Main.TimeLeftMs);
		Assert.Equal(0.1f, Indicator, 4);
		Assert.Equal("1", Host.Find("PointsEarned").GetComponent<tk2dTextMesh>().text);
		Assert.Contains("sound: eat", Output);
	}

	[Fact]
	public void PillMakesThePigeonHighAndAnEnemyMetExplodes()
	{
		StartGame();
		Spawn(Cookies.ecstasyPill, -325, -330);
		Host.Wait(1);
		Assert.True(Main.isHigh);
		Assert.Equal(MainController.HIGH_CYCLES, Main.highCyclesLeft);
		Assert.Equal(2, Main.points);
		Assert.Equal(11000, Main.TimeLeftMs);

		Fly(5);
		GameObject enemy = Spawn(Bg.bgObjects[3], -325, Y);
		Host.Hold(1);
		Assert.False(Bird.isHit);
		Assert.True(enemy.GetComponent<EnemyObject>().isDead);
		// An exploded enemy adds 100 points to the pill's 2, and the high then has 50 cycles left.
		Assert.Equal(102, Main.points);
		Assert.Equal(50, Main.highCyclesLeft);
		Assert.NotNull(Host.Find("Explosion"));
	}

	[Fact]
	public void TenCookiesLetTheDropButtonDropPooAndTheCountRestarts()
	{
		StartGame();
		// Before ten cookies the drop button does not take the tap.
		Assert.False(Host.Tap("BtnDrop"));
		EatTenCookies();
		Assert.Equal(10, Main.ateCookies);
		AssertAt("BtnDrop", -540, -260);
		// With ten cookies eaten the drop button is shown at its HUD spot and the indicator moves
		// down from -300 to -500.
		AssertAt("CookieIndicator", -540, -500);

		Assert.True(Host.Tap("BtnDrop"));
		Assert.NotNull(Host.Find("PigeonsPoo"));
		Assert.Equal(0, Main.ateCookies);
		Assert.Equal(0, Indicator);
		Assert.Contains("sound: drop", Output);
		// 70 frames after the drop the button no longer takes the tap and the indicator is back at
		// its usual spot.
		Host.Wait(70);
		Assert.False(Host.Tap("BtnDrop"));
		AssertAt("CookieIndicator", -540, -300);
	}

	/// <summary>
	/// Each row gives an index into bgObjects, or -1 for no target so the poo lands on the sidewalk
	/// at -330. It also gives the poo's start offset from a target at the origin, the points
	/// expected and the stain to look for, if any.
	/// </summary>
	[Theory]
	[InlineData(0, 0, 60, 50, "PersonStain")]
	[InlineData(2, 0, 0, 70, null)]
	[InlineData(1, -240, 40, 150, "PlaneStainFront")]
	[InlineData(1, 0, 40, 15, "PlaneStainTop")]
	[InlineData(-1, 0, -330, 0, "SidewalkStain")]
	public void PooScoresOnItsTarget(int target, float dx, float dy, int points, string stain)
	{
		StartGame();
		if (target >= 0) {
			Spawn(Bg.bgObjects[target], 0, 0);
		}
		GameObject poo = Spawn(Bg.pigeonsPoo, dx, dy);
		Host.Wait(2);

		Assert.True(poo == null);
		Assert.Equal(points, Main.points);
		if (stain != null) {
			Assert.NotNull(Host.Find(stain));
		}
	}

	[Fact]
	public void EnemyHitsTheFlyingPigeonWhichFallsWithLittleTimeLeft()
	{
		StartGame();
		Fly(3);
		HitByEnemy();
		// A hit sets the time left to exactly 1500 ms.
		Assert.Equal(1500, Main.TimeLeftMs);
		Assert.Equal("pigeon_hit", Sprite(Pigeon.Name));
		Assert.Contains("sound: pigeon_hit", Output);

		Host.Hold(5);
		// An angle above 180 means the pigeon has turned nose-down while it falls.
		Assert.True(Bird.transform.eulerAngles.z > 180);
		Host.Hold(20);
		Assert.True(Bird.isDead);
		// The fall ends the run before the remaining 1500 ms run out.
		Assert.True(Main.TimeLeftMs > 1000);
		Assert.NotNull(Host.Find("BtnSaveMe"));
	}

	[Fact]
	public void WithoutCookiesTheTimeRunsOutAndTheRunEnds()
	{
		StartGame();
		Host.Hold(1);
		// Between 591 and 611 frames after the first tap the start time is used up and the run
		// ends.
		Host.Wait(590);
		Assert.False(Bird.isDead);
		Assert.Null(Host.Find("BtnSaveMe"));
		Host.Wait(20);
		Assert.Equal(0, Main.ateCookies);
		Assert.Equal(0, Main.TimeLeftMs);
		Assert.True(Bird.isDead);
		Assert.NotNull(Host.Find("BtnSaveMe"));
	}

	/// <summary>
	/// Joins the distance, the time left and every live object's name and position into one string,
	/// so an unchanged string means nothing moved, spawned or was removed.
	/// </summary>
	string Frozen() => Main.distanceAll + " " + Main.TimeLeftMs + " " + string.Join(";", Engine.LiveObjects.Select(g => g.name + g.transform.position.x + "," + g.transform.position.y));

	[Fact]
	public void PauseByButtonAndEscapeFreezesTheGame()
	{
		StartGame();
		Fly(10);
		Assert.True(Host.Tap("BtnPauseGame"));
		Assert.True(Main.isPaused);
		Assert.Equal("btn_play_off", Sprite("BtnPauseGame"));
		string frozen = Frozen();
		Host.Hold(20);
		Assert.Equal(frozen, Frozen());
		Assert.True(Host.Tap("BtnPauseGame"));
		Assert.False(Main.isPaused);
		Assert.Equal("btn_pause", Sprite("BtnPauseGame"));

		// Escape pauses and unpauses just as the button does. After unpausing, a single held frame
		// changes the snapshot again.
		Host.Back();
		Assert.True(Main.isPaused);
		frozen = Frozen();
		Host.Hold(20);
		Assert.Equal(frozen, Frozen());
		Host.Back();
		Assert.False(Main.isPaused);
		Host.Hold(1);
		Assert.NotEqual(frozen, Frozen());
	}

	/// <summary>
	/// A poo that reaches a target from too low is neither used up nor scored. A second poo from
	/// higher then scores as in PooScoresOnItsTarget, which shows the target was not marked as hit.
	/// </summary>
	[Theory]
	[InlineData(0, 40, 60, 50)]
	[InlineData(1, 25, 40, 15)]
	public void PooArrivingTooLowIsIgnoredAndTheTargetStaysHittable(int target, float low, float high, int points)
	{
		StartGame();
		Spawn(Bg.bgObjects[target], 0, 0);
		GameObject poo = Spawn(Bg.pigeonsPoo, 0, low);
		Host.Wait(2);
		Assert.True(poo != null);
		Assert.Equal(0, Main.points);

		Spawn(Bg.pigeonsPoo, 0, high);
		Host.Wait(2);
		Assert.Equal(points, Main.points);
	}

	[Fact]
	public void BirdScoresOnceAndThenNoLongerHurtsThePigeon()
	{
		StartGame();
		Fly(3);
		// bgObjects[3] and a poo are both put 150 above the pigeon, so the poo meets that bird,
		// scores 70 and leaves it harmless for the next 15 frames.
		Spawn(Bg.bgObjects[3], -325, Y + 150);
		Spawn(Bg.pigeonsPoo, -325, Y + 150);
		Host.Hold(1);
		Assert.Equal(70, Main.points);
		GameObject poo = Spawn(Bg.pigeonsPoo, -325, Y + 150);
		Host.Hold(1);
		Assert.True(poo != null);
		Assert.Equal(70, Main.points);
		Host.Hold(15);
		Assert.False(Bird.isHit);
	}

	[Fact]
	public void WalkingPigeonIsNotHurtAndAHitPigeonGetsNothingFromAPill()
	{
		StartGame();
		Fly(1);
		Fly(5, false);
		// The same enemy that hits a flying pigeon leaves a walking one unharmed.
		Spawn(Bg.bgObjects[2], -325, -330);
		Host.Wait(1);
		Assert.False(Bird.isHit);

		Fly(5);
		HitByEnemy();
		// A hit pigeon still takes the pill away but gains no high, no points and no time.
		GameObject pill = Spawn(Cookies.ecstasyPill, -325, Y);
		Host.Hold(1);
		Assert.True(pill == null);
		Assert.False(Main.isHigh);
		Assert.Equal(0, Main.points);
		Assert.True(Main.TimeLeftMs <= 1500);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DropButtonDropsNothingRightAfterADropOrWhenThePigeonIsHit(bool hit)
	{
		StartGame();
		EatTenCookies();
		if (hit) {
			Fly(5);
			HitByEnemy();
		} else {
			Host.Tap("BtnDrop");
		}
		// The button still takes the tap but drops nothing: the drop sound appears only from the
		// first drop, and a hit pigeon keeps its ten cookies.
		Assert.True(Host.Tap("BtnDrop"));
		Assert.Equal(hit ? 0 : 1, Count("sound: drop"));
		Assert.Equal(hit ? 10 : 0, Main.ateCookies);
	}

	[Fact]
	public void HighSpeedsUpWalkingUntilItWearsOff()
	{
		StartGame();
		Spawn(Cookies.ecstasyPill, -325, -330);
		Host.Wait(1);
		Host.Hold(1);
		Host.Wait(10);
		Assert.Equal(Bird.WalkXSpeedHigh, Bird.speed);
		Assert.True(Main.distanceWalkHigh > 0);
		// After 300 more frames the high has worn off and walking is back to the normal speed.
		Host.Wait(300);
		Assert.False(Main.isHigh);
		Assert.Equal(Bird.WalkXSpeed, Bird.speed);
	}

	[Fact]
	public void FlightCountsTheCeilingAndTheLoopPastNinetyDegrees()
	{
		StartGame();
		Fly(40);
		Assert.True(Main.distanceFly > 0);
		Assert.Equal(0, Main.distanceFlyTop);
		Assert.Equal(0, Main.distanceFlyFrontToBack);
		// After 145 more held frames the pigeon is within maxPositionYmargin of maxPositionY, and
		// flight at that height counts as distanceFlyTop.
		Fly(145);
		Assert.True(Y >= Bird.maxPositionY - Bird.maxPositionYmargin);
		Assert.True(Main.distanceFlyTop > 0);
		Assert.Equal(0, Main.distanceFlyFrontToBack);

		Fly(100, false);
		Spawn(Cookies.ecstasyPill, -325, Y);
		// While high, held flight turns the pigeon past 90 degrees, and that part is counted as
		// distanceFlyFrontToBack.
		Fly(60);
		Assert.True(Main.isHigh);
		Assert.True(Bird.transform.eulerAngles.z > 90);
		Assert.True(Main.distanceFlyFrontToBack > 0);
	}

	[Fact]
	public void APillLoopCountsABackflipOnlyAfterAFullTurn()
	{
		StartGame();
		Fly(100);
		// After 100 held frames the rotation has stopped at maxZRotation. The pill then lets it
		// turn further, but a backflip counts only once the turn is complete, between 25 and 105
		// frames later.
		Assert.Equal(Bird.maxZRotation, Bird.transform.eulerAngles.z, 3);
		Spawn(Cookies.ecstasyPill, -325, Y);
		Fly(25);
		Assert.True(Main.isHigh);
		Assert.Equal(0, AchivementsCtrl.Instance.performedBackflips);
		Fly(80);
		Assert.Equal(1, AchivementsCtrl.Instance.performedBackflips);
	}
}
