using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine with empty PlayerPrefs and the example's scenes, and plays
/// frames the way the host does; what the stand-ins print is kept in Output.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(output);
		Host.Start();
		UnityEngine.Random.seed = 1;
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	protected string Output => output.ToString();

	protected void StartGame()
	{
		Assert.True(Host.Tap("BtnPlay"));
		Host.Wait(2);
	}

	protected static MainController Main => MainController.Instance;
	protected static Pigeon Bird => Pigeon.Instance;

	/// <summary>A live copy of one of the scene's prefabs at x, y.</summary>
	protected static GameObject Spawn(GameObject prefab, float x, float y)
	{
		return (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), new Quaternion());
	}
}
