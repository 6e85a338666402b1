using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FadeTests
	{
		[Fact]
		public void LoadLevelFadesOutLoadsTheLevelAndFadesIn()
		{
			Engine.Reset();
			Application.LoadLevel("title1");
			var fade = MonoSingleton<FadeManager>.Instance;

			fade.LoadLevel("worldmap", 1.0f);
			Engine.RunFor(0.5f);
			Assert.Equal("title1", Application.loadedLevelName);
			Assert.True(fade.m_FadeAlpha > 0.3f);

			Engine.RunFor(0.6f);
			Assert.Equal("worldmap", Application.loadedLevelName);
			Assert.Equal(new[] { "title1", "worldmap" }, Engine.Levels);

			Engine.RunFor(1.1f);
			Assert.Equal(0f, fade.m_FadeAlpha);
			Assert.Equal("worldmap", Application.loadedLevelName);
		}
	}
}
