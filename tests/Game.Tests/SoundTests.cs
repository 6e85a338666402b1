using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SoundTests
	{
		static string Bgm() { var s = SoundManager.Instance.CurrentAudioSource; return s.isPlaying ? s.clip.name : null; }

		[Fact]
		public void BattleBgmPlaysAndTheBossBgmReplacesIt()
		{
			Engine.Reset();
			// as BattleManager.Start, then SpawnerEnemy when the boss comes
			MonoSingleton<SoundManager>.Instance.PlayBGM("BattleMainRockBGM");
			Engine.Step();
			Assert.Equal("BattleMainRockBGM", Bgm());

			MonoSingleton<SoundManager>.Instance.StopBGM();
			MonoSingleton<SoundManager>.Instance.PlayBGM_Direct("BossBGM");
			Assert.Equal("BossBGM", Bgm());

			// a later PlayBGM fades the boss theme out, then switches
			MonoSingleton<SoundManager>.Instance.PlayBGM("BattleMainRockBGM");
			Engine.Step();
			Assert.Equal("BossBGM", Bgm());
			Engine.RunFor(1f);
			Assert.Equal("BattleMainRockBGM", Bgm());
			Assert.Equal(1f, SoundManager.Instance.CurrentAudioSource.volume);
		}

		[Fact]
		public void MysterySwitchStopsTheBgmPlaysItsSoundThenResumesTheSameBgm()
		{
			Engine.Reset();
			SoundManager.Instance.PlayBGM("BattleMainRockBGM");
			Engine.Step();
			var sw = new GameObject("EventSwitch").AddComponent<EventSwitchEnemySpawn>();
			sw.m_TargetTag = "Gimmick";
			var gimmick = new GameObject("Rock") { tag = "Gimmick" };

			sw.gameObject.SendMessage("OnTriggerEnter2D", gimmick.AddComponent<BoxCollider2D>());
			Engine.Step();
			Assert.Null(Bgm());

			Engine.RunFor(1.2f);
			Assert.Equal("SE_12", SoundManager.Instance.GetComponents<AudioSource>()[1].lastOneShot.name);
			Assert.Null(Bgm());

			Engine.RunFor(2f);
			Assert.Equal("BattleMainRockBGM", Bgm());
		}
	}
}
