/*
 * Checks that SceneMain asks for the "title1" level on its first frame rather than when it is
 * added; the assembly attribute makes all tests run one at a time.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstSceneAsksForTheTitleOnItsFirstFrame()
		{
			Engine.Reset();
			new GameObject("SceneMain").AddComponent<SceneMain>();
			Assert.Empty(Engine.Levels);

			Engine.Step();

			Assert.Equal(new[] { "title1" }, Engine.Levels);
			Assert.Equal("title1", Application.loadedLevelName);
		}
	}
}
