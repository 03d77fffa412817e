/*
 * Checks the menu scripts: the splash timer, the full-screen background, a car manager that stays
 * single across level loads, and the car-select showcase that rolls cars in and out.
 * CarSelectLevel builds the car-select scene that the last two tests share.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Splash, menu background, car manager, car select showcase.
public class MenuTests
{
	public MenuTests() => Host.Reset();

	// The car-select level: spawn, target and outside points on the x axis, four colour icons,
	// and a levalCarManager whose pref (returned) is the car manager with car_select showing cars.
	static GameObject CarSelectLevel(params string[] cars)
	{
		// Cars enter at x -10, stop at 0 and leave toward 10.
		foreach (var (point, x) in new[] { ("spawnNewCar", -10f), ("carTarget", 0f), ("outsideScreen", 10f) })
			new GameObject(point).transform.position = new Vector3(x, 0, 0);
		var icons = new GameObject("icons");
		icons.transform.parent = new GameObject("GUI").transform;
		for (int i = 0; i < 4; i++) new GameObject("icon" + i).AddComponent<GUITexture>().transform.parent = icons.transform;
		// The manager is a prefab; the instance levalCarManager spawns is later found as
		// level_car_manager(Clone), and the tag is what the single-manager check counts.
		var pref = new GameObject("level_car_manager") { activeSelf = false, tag = "manager" };
		var select = pref.AddComponent<car_select>();
		select.carNames = cars;
		select.carPrefabs = cars.Select(name =>
		{
			var car = new GameObject(name) { activeSelf = false };
			var body = new GameObject(name + "Body");
			body.transform.parent = car.transform;
			// Body and wheels are named after the car; the showcase check looks up redWheel_RF to
			// see it turn.
			foreach (var wheel in new[] { "LB", "LF", "RB", "RF" }) new GameObject(name + "Wheel_" + wheel).transform.parent = body.transform;
			return car;
		}).ToArray();
		// Four textures per car, one for each of the four icons.
		for (int i = 0; i < cars.Length; i++) select.textureCar[i] = new textures { carTexture = new[] { new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D() } };
		new GameObject("menu").AddComponent<levalCarManager>().pref = pref;
		return pref;
	}

	[Fact]
	public void SplashLoadsLevelOneFiveSecondsAfterStart()
	{
		new GameObject("splash").AddComponent<loadLevel>();
		// At 4.9 seconds the game is still on level 0, and by 5.1 it has loaded level 1.
		Host.Seconds(4.9f);
		Assert.Equal(0, Application.loadedLevel);
		Host.Seconds(0.2f);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void MenuBackgroundFillsTheScreenAndATouchOrClickLoadsLevelOne()
	{
		// Runs twice from a fresh reset: once with a touch that begins, once with a mouse click.
		foreach (var press in new System.Action[] { () => Input.touches = new[] { new Touch { phase = TouchPhase.Began } }, () => Input.mouseButtonDown = true })
		{
			Host.Reset();
			(Screen.width, Screen.height) = (800, 600);
			var menu = new GameObject("menu");
			var gui = menu.AddComponent<GUITexture>();
			menu.AddComponent<menuTexture>();
			Host.Frames(2);
			// The texture covers the screen plus one pixel each way: 800x600 becomes 801x601.
			Assert.Equal((801f, 601f), (gui.pixelInset.width, gui.pixelInset.height));
			Assert.Equal(0, Application.loadedLevel);
			press();
			Host.Frame();
			Assert.Equal(1, Application.loadedLevel);
		}
	}

	[Fact]
	public void CarManagerStaysOneAcrossLevels()
	{
		var pref = CarSelectLevel("red");
		Host.Seconds(3);
		Assert.Single(GameObject.FindGameObjectsWithTag("manager"));
		// After another level loads and a new manager is placed, exactly one tagged manager
		// remains, and it is a clone.
		Application.LoadLevel(3);
		Host.Frame();
		new GameObject("level").AddComponent<levalCarManager>().pref = pref;
		Host.Frames(2);
		Assert.Equal("level_car_manager(Clone)", Assert.Single(GameObject.FindGameObjectsWithTag("manager")).name);
	}

	[Fact]
	public void ShowcaseRollsEachCarInAndTheLastOneOut()
	{
		CarSelectLevel("red", "blue");
		// Three frames in, the red car has only just left its spawn at -10.
		Host.Frames(3);
		var select = GameObject.Find("level_car_manager(Clone)").GetComponent<car_select>();
		var red = GameObject.Find("red");
		Assert.InRange(red.transform.position.x, -10f, -9f);
		Assert.Equal(select.textureCar[0].carTexture[3], GameObject.Find("GUI/icons/icon3").GetComponent<GUITexture>().texture);
		Assert.NotEqual(Quaternion.identity, GameObject.Find("red/redBody/redWheel_RF").transform.localRotation);
		Host.Seconds(3);
		// Three seconds bring it within 0.35 of the target and end the showcase.
		Assert.False(select.showCar);
		Assert.InRange(Vector3.Distance(red.transform.position, GameObject.Find("carTarget").transform.position), 0f, 0.35f);

		// A click moves on to the next car: tap and carIndex become 1, red rolls past 0.5 while
		// blue enters from the left, and the icons switch to blue's textures.
		Input.mouseButtonDown = true;
		Host.Frames(10);
		var blue = GameObject.Find("blue");
		Assert.Equal((1, 1), (select.tap, select.carIndex));
		Assert.True(red.transform.position.x > 0.5f && blue.transform.position.x < -5f);
		Assert.Equal(select.textureCar[1].carTexture[0], GameObject.Find("GUI/icons/icon0").GetComponent<GUITexture>().texture);
		Host.Seconds(3);
		// The destroyed red car compares false, and blue is recorded as the last used car.
		Assert.False(red);
		Assert.Same(blue, select.lastUsedCar);
		Input.mouseButtonDown = true;
		Host.Frame();
		// A second click wraps carIndex back to 0, with tap at 2.
		Assert.Equal((2, 0), (select.tap, select.carIndex));
	}
}
