using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Jobs 1 to 4: splash, menu background, car manager, car select showcase.
public class MenuTests
{
	public MenuTests() => Host.Reset();

	[Fact]
	public void SplashLoadsLevelOneFiveSecondsAfterStart()
	{
		new GameObject("splash").AddComponent<loadLevel>();
		Host.Seconds(4.9f);
		Assert.Equal(0, Application.loadedLevel);
		Host.Seconds(0.2f);
		Assert.Equal(1, Application.loadedLevel);
	}
}
