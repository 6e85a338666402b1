/*
 * Tests that drive a battle frame by frame through the Engine: Battle rebuilds the title's
 * managers and the battle scene's objects, wired by hand in the places the scripts look for them.
 * Wave, Castle, UnitPrefab, CannonBallPrefab and BigRockPrefab add enemies, castles and prefabs on
 * top of that scene. Player and physics events are replayed as the messages Unity or NGUI would
 * send (OnClick, OnPress, OnTrigger*, OnCollisionEnter2D) and as Gesture calls for drags, pinches
 * and swipes. Engine.Step, Run and RunFor then advance time. Results are read back from what a
 * player would notice: the mana label, the castle HP text, units found by tag, the playing BGM and
 * last sound effect, and the levels asked for.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Launcher;

namespace Game.Tests
{
	public class BattleTests
	{
		// ---- the battle scene, as the scripts look it up ----

		/// <summary>The title's managers (kept across levels), then the battle scene's objects; one frame runs their Start.</summary>
		static BattleManager Battle(bool endless = false, int enemyCastleHP = 20, Action scene = null)
		{
			Engine.Reset();
			// The managers are built and stepped once before the stage loads, so their Start runs
			// while the title's objects stand, as it would when coming from the title.
			Add<CharaStatusInitLoad>("GlobalDataManager");
			Add<SoundManager>("SoundManager");
			Add<SceneManager>("SceneManager");
			Engine.Step();
			// The stage name comes from the save data, so every test plays the save's current
			// stage; objects made after this line belong to the loaded level.
			Application.LoadLevel(GlobalDataManager.gSaveGameData.CurrentStageName);

			// The MainCamera tag is what Camera.main looks up; tests that read or move Camera.main
			// depend on it.
			new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			new GameObject("BaseUI");
			Add<SsAssetDatabase>("SpriteStudioDatabase");
			var bm = Add<BattleManager>("BattleManager");
			bm.m_ManaLabelNow = Add<UILabel>("ManaLabel");
			bm.m_CharaApperCountLbl = Add<UILabel>("CharaApperCountLbl");
			bm.m_LevelLabel = Add<UILabel>("LevelLabel");
			bm.m_ProductCostLabe = Add<UILabel>("ProductCostLabel");
			bm.m_MaskSprite = Add<UISprite>("Mask");
			bm.m_ManaEffect = new GameObject("ManaEffect");
			// BattleManager's background is a TweenScale on an object named Tank.
			bm.m_Background = Add<TweenScale>("Tank").gameObject;
			bm.m_PowerUpBtn = Touchable<UIButton>("PowerUpBtn");
			// Wires the power-up button's click to BattleManager.ClickPowerUpBtn through an
			// EventDelegate, so sending OnClick to PowerUpBtn reaches the manager.
			bm.m_PowerUpBtn.onClick.Add(new EventDelegate(bm, "ClickPowerUpBtn"));

			// Which enemy castle class is used depends on endless; the castle gets its HP cap
			// through SetField, so a cap of 20 shows as "  20 /   20".
			var enemyCastle = Castle(endless ? typeof(CastleEnemyCtrlEndless) : typeof(CastleEnemyCtrl), "CastleEnemy", "enemy");
			SetField(enemyCastle, "m_CastleHP_Max", enemyCastleHP);
			// Only the endless castle gets a score label, which
			// AnEndlessBattleScoresAndEndsInTheResult reads, and a wait count of 10.
			if (endless) { SetField(enemyCastle, "m_ScoreLabel", Add<UILabel>("ScoreLabel")); SetField(enemyCastle, "m_WaitCountMax", 10); }
			// CastleSuppoter is the spelling that the tests' GameObject.Find calls use, so it must
			// stay as written.
			Castle(endless ? typeof(CastleSupporterCtrlEndless) : typeof(CastleSupporterCtrl), "CastleSuppoter", "supporter");

			// The cannon script sits on the button object itself, which is also its fire point,
			// with one path mark that Pull checks for showing and hiding.
			var cannon = Touchable<UIButton>("UICannonBtn").gameObject.AddComponent<CannonController>();
			cannon.m_CannonBallPrefab = CannonBallPrefab();
			cannon.m_FirePoint = cannon.transform;
			cannon.m_PathMarks = new[] { new GameObject("PathMark") };

			var spawner = Add<SpawnerSupporter>("SupporterObject");
			// Six empty supporter slots.
			spawner.supporters = new GameObject[6];
			UnitPrefab("zonbi_1", "zonbi", "supporter");	// the new game's team
			// Summon button 0: it must carry the UIButton tag and reference its own UIButton,
			// progress bar, labels and sprites; m_CharaBtnNo 0 makes it summon the first unit of
			// the team.
			var btn = Touchable<UIButton>("CharaBtn0").gameObject.AddComponent<CharaBtnCtrl>();
			btn.tag = "UIButton";
			btn.m_charaBtn = btn.GetComponent<UIButton>();
			btn.m_pregressBar = Add<UIProgressBar>("ProgressBar");
			btn.m_ProductCostLabel = Add<UILabel>("CostLabel");
			btn.m_ManaLabel = Add<UILabel>("ManaIconLabel");
			btn.m_ManaSprite = Add<UISprite>("ManaSprite");
			btn.m_BackGround = Add<UISprite>("BackGround");
			btn.m_FlameSprite = Add<UISprite>("FlameSprite");
			btn.m_CharaBtnNo = 0;
			// A test's extra objects are added before the one Step, so their Start runs in the
			// same first frame as the battle's objects.
			if (scene != null) scene();
			Engine.Step();
			return bm;
		}

		/// <summary>The enemy wave: one entry of the stage's spawner, sending the given enemy.</summary>
		static void Wave(bool endless, string enemy, int count, bool infinite = false)
		{
			// Clones of this prefab come out named enemy + "_1(Clone)", for example
			// EnemyBoss_1(Clone).
			var prefab = UnitPrefab(enemy + "_1", enemy, "enemy");
			// The spawner class is picked at run time, so AddComponent(Type) and SetField are
			// used, and the status array is built twice because each spawner has its own nested
			// enemiesStatus type.
			var spawner = new GameObject("EnemyObject").AddComponent(endless ? typeof(SpawnerEnemyEndless) : typeof(SpawnerEnemy));
			SetField(spawner, "ShockWaveEffects", new GameObject[0]);
			if (endless)
				SetField(spawner, "m_enemies", new[] { new SpawnerEnemyEndless.enemiesStatus {
					SpCount = count, isInfiniteFlg = infinite, SpFirstFlame = 1, SpRebornFlameMin = 1, enemyObject = prefab } });
			else
				SetField(spawner, "m_enemies", new[] { new SpawnerEnemy.enemiesStatus {
					SpCount = count, isInfiniteFlg = infinite, SpFirstFlame = 1, SpRebornFlameMin = 1, enemyObject = prefab } });
		}

		static MonoBehaviour Castle(Type type, string name, string tag)
		{
			var go = new GameObject(name) { tag = tag };
			// A collider so that a Fight or axe can pass it to OnTrigger messages, a kinematic
			// rigidbody, and a sprite renderer.
			go.AddComponent<BoxCollider2D>();
			go.AddComponent<Rigidbody2D>().isKinematic = true;
			go.AddComponent<SpriteRenderer>();
			// The life display is a child named name + "Life" with the two sliders and the counter
			// text; HP reads that Text back.
			var life = Add<CastleLife>(name + "Life", go);
			SetField(life, "lifeSlider", Add<Slider>("Slider", life.gameObject));
			SetField(life, "lifeSliderDelayed", Add<Slider>("SliderDelayed", life.gameObject));
			SetField(life, "counterText", Add<Text>("Counter", life.gameObject));
			// The castle script itself is chosen at run time; it is its own parent object and
			// camera target.
			var castle = (MonoBehaviour)go.AddComponent(type);
			SetField(castle, "m_CastleLife", life);
			SetField(castle, "m_parentObject", go);
			SetField(castle, "m_CameraPosObject", go);
			return castle;
		}

		/// <summary>A unit prefab as Resources holds it: body, rigidbody, and its SpriteStudio walk/attack/damage/wait sprites.</summary>
		static GameObject UnitPrefab(string path, string key, string tag)
		{
			// The prefab's path becomes its clones' name plus "(Clone)", which the tests compare
			// against.
			var go = Engine.CreatePrefab(path);
			go.tag = tag;
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<BoxCollider2D>();
			// Units counts only objects with a CharaController, so this component is what makes a
			// clone count as a unit.
			var chara = go.AddComponent<CharaController>();
			chara.m_key_CharaName = key;
			// The four animation sprites are children named key_walk_ssa, key_attack_ssa and so
			// on.
			chara.m_SpriteWalkAnime = Add<SsSprite>(key + "_walk_ssa", go);
			chara.m_SpriteAttackAnime = Add<SsSprite>(key + "_attack_ssa", go);
			chara.m_SpriteDamageAnime = Add<SsSprite>(key + "_damage_ssa", go);
			chara.m_SpriteWaitAnime = Add<SsSprite>(key + "_wait_ssa", go);
			return go;
		}

		static GameObject CannonBallPrefab()
		{
			// Fired clones are named CannonBall(Clone), the name Pull looks up.
			var go = Engine.CreatePrefab("CannonBall");
			go.AddComponent<Rigidbody2D>();
			// The ball's own collider is a trigger, so the enemies it passes reach it through
			// OnTriggerEnter2D, as in the cannon test.
			go.AddComponent<CircleCollider2D>().isTrigger = true;
			var ball = go.AddComponent<GimmickCannonBall>();
			ball.m_EffectObj = go.AddComponent<ParticleSystem>();
			ball.m_CannonBallSprite = Create("Sprite", go);
			ball.m_DestryEffectObj = Create("2D_Hit_06_Lv1", go);
			// The Base child has a solid circle collider and a GimmickCannonBallBase that points
			// back to the ball; a landing is replayed by sending OnCollisionEnter2D to it.
			var bottom = Add<CircleCollider2D>("Base", go);
			bottom.gameObject.AddComponent<GimmickCannonBallBase>().m_CanonBall = ball;
			return go;
		}

		// ---- what the player does and sees ----

		static int Mana() { return int.Parse(Text("ManaLabel").Split('/')[0]); }
		/// <summary>
		/// Castles and other objects share the supporter and enemy tags, so only tagged objects
		/// with a CharaController are counted as units.
		/// </summary>
		static GameObject[] Units(string tag) { return GameObject.FindGameObjectsWithTag(tag).Where(u => u.GetComponent<CharaController>() != null).ToArray(); }
		/// <summary>
		/// The name of the clip on the current source while it plays, otherwise null.
		/// </summary>
		static string Bgm() { var s = SoundManager.Instance.CurrentAudioSource; return s.isPlaying ? s.clip.name : null; }
		/// <summary>
		/// The last one-shot clip of the SoundManager's second AudioSource, or null when none has
		/// played.
		/// </summary>
		static string SE() { var se = SoundManager.Instance.GetComponents<AudioSource>()[1].lastOneShot; return se == null ? null : se.name; }
		/// <summary>
		/// The first Text under the named object: for a castle or rock, the counter that Castle or
		/// the rock test builds, such as "   0 /   50".
		/// </summary>
		static string HP(string castle) { return GameObject.Find(castle).GetComponentInChildren<Text>().text; }

		static void RunUntil(Func<bool> done, int maxFrames = 6000)
		{
			// Stops at the first frame where done holds or after maxFrames steps without failing,
			// so each test asserts its condition again afterwards.
			for (int i = 0; i < maxFrames && !done(); i++) Engine.Step();
		}

		/// <summary>Waits for the mana, then taps the first summon button.</summary>
		static GameObject Summon()
		{
			// One more Step after the mana reaches 100 is needed before the click counts; the
			// summoning test shows the button only enabled after it.
			RunUntil(() => Mana() >= 100);
			Engine.Step();
			GameObject.Find("CharaBtn0").SendMessage("OnClick");
			Engine.Step();
			// The newest supporter unit is the one just summoned.
			return Units("supporter").Last();
		}

		/// <summary>Unity reports each physics step that the unit's attack area overlaps its target; the fight runs until done.</summary>
		static void Fight(GameObject unit, GameObject target, Func<bool> done, int maxFrames = 6000)
		{
			// Each frame, before the step, the attack area is told the target stays inside it; the
			// target != null check uses Object's ==, so a destroyed target stops the messages.
			var area = unit.GetComponent<CharaController>().AttackEreaObject;
			for (int i = 0; i < maxFrames && !done(); i++)
			{
				if (area != null && target != null) area.SendMessage("OnTriggerStay2D", target.GetComponent<Collider2D>());
				Engine.Step();
			}
		}

		/// <summary>
		/// Engine.Levels holds the names of the levels the game has asked to load.
		/// </summary>
		static bool Asked(string level) { return Engine.Levels.Contains(level); }

		// ---- jobs ----

		[Fact]
		public void SummoningASupporterSpendsItsCostAndPutsItOnTheFieldAndIsRefusedWithoutTheMana()
		{
			Battle();
			Assert.Equal("BattleMainRockBGM", Bgm());	// the stage's BGM, asked for by BattleManager's start

			var button = GameObject.Find("CharaBtn0");
			// With under 100 mana the button is disabled, and tapping it anyway must not summon.
			Assert.False(button.GetComponent<UIButton>().isEnabled);
			button.SendMessage("OnClick");
			Engine.Step();
			Assert.Empty(Units("supporter"));

			RunUntil(() => Mana() >= 100);
			Engine.Step();
			Assert.True(button.GetComponent<UIButton>().isEnabled);
			int before = Mana();
			button.SendMessage("OnClick");
			Engine.Step();

			var unit = Assert.Single(Units("supporter"));
			Assert.Equal("zonbi_1", unit.name);
			Assert.Equal("BaseUI", unit.transform.parent.name);
			// The cost is 100, but mana can grow by at most 1 between reading it and the click, so
			// 99 or 100 less is accepted.
			Assert.InRange(Mana(), before - 100, before - 99);
			Assert.Equal("SE_06", SE());
			Assert.False(button.GetComponent<UIButton>().isEnabled);
			// The count of supporters on the field goes from 0 to 1.
			Assert.Equal(1, MonoSingleton<GlobalDataManager>.Instance.g_CharaApperCountSupporter);
		}

		[Fact]
		public void SupportersThatBeatTheEnemyCastleWinTheStage()
		{
			Battle(enemyCastleHP: 20);
			var unit = Summon();
			// The counter pads the value and the cap to four characters each.
			Assert.Equal("  20 /   20", HP("CastleEnemy"));

			Fight(unit, GameObject.Find("CastleEnemy"), () => Asked("SceneBattleEnd"));

			Assert.True(Asked("SceneBattleEnd"));
			Assert.True(MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleWinFlg);
			Assert.Equal("   0 /   20", HP("CastleEnemy"));
		}

		[Fact]
		public void TheBossComesAfterAShockwaveOnceTheEnemyCastleIsHalfDown()
		{
			Battle(enemyCastleHP: 20);
			var spawner = Add<SpawnerEnemy>("EnemyObject");
			spawner.ShockWaveEffects = new GameObject[0];
			// A Castle-mode wave with a damage rate of 0.5: the boss is due once the 20 HP castle
			// is down to 10, with a shockwave first.
			spawner.m_enemies = new[] { new SpawnerEnemy.enemiesStatus { SpawnMode = SpawnerEnemy.SpawnMode.Castle,
				SpCastleDamegeRate = 0.5f, useShockWave = true, enemyObject = UnitPrefab("EnemyBoss_1", "EnemyBoss", "enemy") } };
			var unit = Summon();
			// Thirty frames with the castle untouched bring no enemy.
			Engine.Run(30);
			Assert.Empty(Units("enemy"));

			// The supporter hits the castle until the boss appears, for at most 1000 frames.
			Fight(unit, GameObject.Find("CastleEnemy"), () => Units("enemy").Length > 0, 1000);

			Assert.Equal("EnemyBoss_1(Clone)", Assert.Single(Units("enemy")).name);
			Assert.True(unit.GetComponent<Rigidbody2D>().velocity.x > 0f);	// the supporter was thrown back
			// 10 of 20 is exactly the 0.5 rate the wave waits for.
			Assert.Equal("  10 /   20", HP("CastleEnemy"));
		}

		/// <summary>
		/// Both the normal and the endless spawner must keep the same timing.
		/// </summary>
		[Theory, InlineData(false), InlineData(true)]
		public void ARepeatingWaveStartsWithOneBossAfterTheShockwaveThenSendsTheNextAfterItsDelay(bool endless)
		{
			Battle(endless, enemyCastleHP: 20);
			new GameObject("SupporterFlag") { tag = "supporter" };	// a supporter-tagged scene object with no rigidbody
			var prefab = UnitPrefab("EnemyBoss_1", "EnemyBoss", "enemy");
			var spawner = new GameObject("EnemyObject").AddComponent(endless ? typeof(SpawnerEnemyEndless) : typeof(SpawnerEnemy));
			SetField(spawner, "ShockWaveEffects", new GameObject[0]);
			if (endless)
				SetField(spawner, "m_enemies", new[] { new SpawnerEnemyEndless.enemiesStatus { SpawnMode = SpawnerEnemyEndless.SpawnMode.CastleDamegeTriggerRepeat,
					SpCastleDamegeRate = 0.5f, useShockWave = true, SpCount = 2, SpRebornFlameMin = 240, enemyObject = prefab } });
			else
				SetField(spawner, "m_enemies", new[] { new SpawnerEnemy.enemiesStatus { SpawnMode = SpawnerEnemy.SpawnMode.CastleDamegeTriggerRepeat,
					SpCastleDamegeRate = 0.5f, useShockWave = true, SpCount = 2, SpRebornFlameMin = 240, enemyObject = prefab } });
			var axe = Add<GimmickAxe>("Axe");
			axe.m_AttackPoint = 100;	// a tenth of it, 10, to the enemy castle
			Engine.Run(30);

			// The axe's hit takes the castle from 20 to 10, the 0.5 rate.
			axe.SendMessage("OnTriggerEnter2D", GameObject.Find("CastleEnemy").GetComponent<Collider2D>());
			// 55 frames after the hit nothing has come, and by frame 65 exactly one boss has.
			Engine.Run(55);
			Assert.Empty(Units("enemy"));
			Engine.Run(10);
			Assert.Single(Units("enemy"));	// the boss, 1.5 s after the shockwave (the battle runs at 1.5 times)
			// At frame 165 after the hit the second is not due yet; by frame 265 it is, which
			// brackets the 240-frame delay.
			Engine.Run(100);
			Assert.Single(Units("enemy"));
			Engine.Run(100);
			Assert.Equal(2, Units("enemy").Length);	// the next, 240 frames after the castle was hit
		}

		[Fact]
		public void EnemiesThatBeatTheOwnCastleLoseTheStage()
		{
			Battle();
			Wave(false, "EnemyBoss", 1);
			RunUntil(() => Units("enemy").Length > 0);
			var boss = Assert.Single(Units("enemy"));

			Fight(boss, GameObject.Find("CastleSuppoter"), () => Asked("SceneBattleEnd"));

			Assert.True(Asked("SceneBattleEnd"));
			Assert.True(MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg);
			Assert.False(MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleWinFlg);
			// The supporter castle keeps the cap of 1000 that Battle leaves unchanged.
			Assert.Equal("   0 / 1000", HP("CastleSuppoter"));
		}

		[Fact]
		public void AnEndlessBattleScoresAndEndsInTheResult()
		{
			// An enemy castle of 9999999 HP cannot fall, so the battle can only end by losing.
			Battle(endless: true, enemyCastleHP: 9999999);
			Wave(true, "EnemyBoss", 1);
			RunUntil(() => Units("enemy").Length > 0);
			Engine.Run(30);
			var score = GameObject.Find("ScoreLabel").GetComponent<UILabel>();
			Assert.StartsWith("Score:", score.text);
			// Six characters of "Score:" come before the number.
			Assert.True(int.Parse(score.text.Substring(6)) > 0);

			Fight(Units("enemy")[0], GameObject.Find("CastleSuppoter"), () => Asked("SceneBattleResult"));

			Assert.True(Asked("SceneBattleResult"));
			Assert.False(MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleWinFlg);
			// After the result is asked for, the score must not change in the next 60 frames.
			string final = score.text;
			Engine.Run(60);
			Assert.Equal(final, score.text);
		}

		/// <summary>A pull from the cannon button: NGUI's press, the drag as Input.Touches gives it, letting go; the path shows only while pulling. The shot's velocity.</summary>
		static Vector2 Pull(GameObject cannon, Vector2 drag)
		{
			var mark = cannon.GetComponent<CannonController>().m_PathMarks[0];
			// NGUI's press comes first and then Gesture's drag, in the order the game receives
			// them; the path mark must show in the middle of the pull.
			cannon.SendMessage("OnPress", true);
			Gesture.DraggingStart(new DragInfo { isMouse = true });
			Gesture.Dragging(new DragInfo { isMouse = true, delta = drag });
			Assert.True(mark.activeSelf);
			cannon.SendMessage("OnPress", false);
			Gesture.DraggingEnd(new DragInfo { isMouse = true });
			// One Step after letting go, the ball is out and the mark hidden.
			Engine.Step();
			Assert.False(mark.activeSelf);
			return GameObject.Find("CannonBall(Clone)").GetComponent<Rigidbody2D>().velocity;
		}

		[Fact]
		public void TheChargedCannonFiresAsFarAsItIsPulledAndATapFiresNothing()
		{
			// The field bounds and the battle camera are added so a pull could also move the
			// camera, which the test then checks does not happen.
			Battle(scene: () => { Field(); Camera.main.gameObject.AddComponent<BattleCameraCtrl>(); });
			Wave(false, "EnemyNormal", 3);
			var cannon = GameObject.Find("UICannonBtn");
			RunUntil(() => cannon.GetComponent<UIButton>().isEnabled);
			cannon.SendMessage("OnPress", true);	// a tap: NGUI's press, release and click, no pull
			cannon.SendMessage("OnPress", false);
			cannon.SendMessage("OnClick");
			Engine.Step();
			// A tap alone fires nothing and leaves the cannon charged.
			Assert.Null(GameObject.Find("CannonBall(Clone)"));
			Assert.True(cannon.GetComponent<UIButton>().isEnabled);

			// A pull down and to the left, (-40, -30), must send the ball up and to the right.
			var near = Pull(cannon, new Vector2(-40, -30));
			var ball = GameObject.Find("CannonBall(Clone)");
			Assert.False(cannon.GetComponent<UIButton>().isEnabled);
			Assert.Equal(0f, Camera.main.transform.position.x);	// the pull did not drag the field

			// two enemies stand in the blast range; the ball's base lands on the first
			var enemies = Units("enemy");
			// The wave of 3 has put three enemies on the field.
			Assert.Equal(3, enemies.Length);
			ball.SendMessage("OnTriggerEnter2D", enemies[0].GetComponent<Collider2D>());
			ball.SendMessage("OnTriggerEnter2D", enemies[1].GetComponent<Collider2D>());
			ball.transform.Find("Base").SendMessage("OnCollisionEnter2D", new Collision2D { collider = enemies[0].GetComponent<Collider2D>() });
			// Only the two enemies the ball touched die; the third is left.
			RunUntil(() => Units("enemy").Length < 3, 300);
			Engine.Run(10);
			Assert.Null(GameObject.Find("CannonBall(Clone)"));
			Assert.Equal(new[] { enemies[2] }, Units("enemy"));

			// The cannon recharges before the second, four times longer pull (-160, -120), which
			// must fire farther on both axes.
			RunUntil(() => cannon.GetComponent<UIButton>().isEnabled);
			var far = Pull(cannon, new Vector2(-160, -120));
			Assert.True(near.x > 0 && near.y > 0);
			Assert.True(far.x > near.x && far.y > near.y);
		}

		[Fact]
		public void TheTonBallBreaksABreakableRock()
		{
			Battle();
			var rock = new GameObject("Rock") { tag = "BreakObjects" };
			rock.AddComponent<BoxCollider2D>();
			var life = Add<CastleLife>("RockLife", rock);
			SetField(life, "lifeSlider", Add<Slider>("Slider", life.gameObject));
			SetField(life, "lifeSliderDelayed", Add<Slider>("SliderDelayed", life.gameObject));
			SetField(life, "counterText", Add<Text>("Counter", life.gameObject));
			var breakable = rock.AddComponent<BreakObjects>();
			// A BreakObjects rock with 50 HP, drawn by the same kind of life display as a castle.
			breakable.m_BreakObjectsHP_Max = 50;
			breakable.m_CastleLife = life;
			breakable.m_Canvas_Life = life.gameObject;
			breakable.m_parentObject = rock;
			var ton = new GameObject("TonBall");
			ton.AddComponent<Rigidbody2D>();
			var tonBall = ton.AddComponent<TonBall>();
			tonBall.m_EffectObj = ton.AddComponent<ParticleSystem>();
			tonBall.m_CannonBallSprite = Create("Sprite", ton);
			tonBall.m_DestryEffectObj = Create("Explosion", ton);
			Engine.Step();

			// One ton ball hit brings the rock from 50 to 0 within a second, plays SE_12, and the
			// rock is gone two seconds later.
			ton.SendMessage("OnTriggerEnter2D", rock.GetComponent<Collider2D>());
			Engine.RunFor(1f);
			Assert.Equal("   0 /   50", HP("Rock"));
			Assert.Equal("SE_12", SE());
			Engine.RunFor(2f);
			Assert.Null(GameObject.Find("Rock"));
		}

		[Fact]
		public void AMysterySwitchStopsTheBgmPlaysItsSoundThenResumesTheSameBgm()
		{
			Battle();
			var sw = Add<EventSwitchEnemySpawn>("EventSwitch");
			sw.m_TargetTag = "Gimmick";
			var gimmick = new GameObject("Rock") { tag = "Gimmick" };

			// The switch reacts to the object whose tag matches m_TargetTag; the BGM stops at
			// once.
			sw.gameObject.SendMessage("OnTriggerEnter2D", gimmick.AddComponent<BoxCollider2D>());
			Engine.Step();
			Assert.Null(Bgm());

			// After 1.2 s the switch's sound has played and the BGM is still off; after 2 more
			// seconds the same stage BGM is back.
			Engine.RunFor(1.2f);
			Assert.Equal("SE_12", SE());
			Assert.Null(Bgm());

			Engine.RunFor(2f);
			Assert.Equal("BattleMainRockBGM", Bgm());
		}

		[Fact]
		public void ASwitchSendsItsBigRockAndOnceTheRockIsGoneSendsAnotherOnTheNextTouch()
		{
			Battle();
			var prefab = BigRockPrefab("BigRock", 1f, GimmickRockfallBigCtrl.SpawnMode.SwicthMode);
			var spawner = Add<GimmickSpawnerBigRocks>("RockSpawner");
			spawner.m_rocksSettings = new[] { new GimmickSpawnerBigRocks.rocksStatus {
				SpawnMode = GimmickSpawnerBigRocks.SpawnMode.GimmickBigRockSwitchMode, isInfiniteFlg = true, rocksObjectPrefabs = prefab } };
			var sw = Add<SsSprite>("GimmickSwitch").gameObject.AddComponent<GimmickSwitchContoller>();
			sw.GetComponent<SsSprite>().Animation = new SsAnimation { name = "GimmickSwitch" };	// blue, off
			sw.m_GimmickSwitch_BlueToOn = Add<SsSprite>("gimmick_switch_blue_on");
			sw.m_TargetObjects = new[] { spawner.gameObject };
			spawner.m_ParentSwitchObject = sw;
			var supporter = Create("Supporter", null, typeof(BoxCollider2D));
			supporter.tag = "supporter";
			Engine.Step();

			// Two rounds: each touch (stay, then exit) sends one big rock and turns the switch to
			// blue_on; once the rock, with a life of 1 s, is gone, the switch is back to
			// GimmickSwitch and can be touched again.
			for (int touch = 0; touch < 2; touch++)
			{
				sw.SendMessage("OnTriggerStay2D", supporter.GetComponent<Collider2D>());
				sw.SendMessage("OnTriggerExit2D", supporter.GetComponent<Collider2D>());
				Engine.Step();
				Assert.Equal("gimmick_switch_blue_on", sw.GetComponent<SsSprite>().Animation.name);
				var big = GameObject.Find("BigRock");
				Assert.NotNull(big);
				// big == null uses Object's ==, which is true once the rock has been destroyed.
				RunUntil(() => big == null, 300);
				Assert.Equal("GimmickSwitch", sw.GetComponent<SsSprite>().Animation.name);
			}
		}

		[Fact]
		public void AnAxeHazardKillsASupporterItHits()
		{
			Battle();
			var unit = Summon();
			var axe = new GameObject("Axe");
			axe.AddComponent<BoxCollider2D>().isTrigger = true;
			axe.AddComponent<GimmickAxe>();
			Engine.Step();

			// After the axe hits the supporter, the unit must be gone within 300 frames and the
			// supporter count back to 0.
			axe.SendMessage("OnTriggerEnter2D", unit.GetComponent<Collider2D>());
			RunUntil(() => Units("supporter").Length == 0, 300);

			Assert.Empty(Units("supporter"));
			Assert.Equal(0, MonoSingleton<GlobalDataManager>.Instance.g_CharaApperCountSupporter);
		}

		[Fact]
		public void AWarpSendsEachEnemyInsideToItsExitOnce()
		{
			Battle();
			var exit = new GameObject("WarpOut");
			// The warp exit stands at x = 20.
			exit.transform.position = new Vector3(20, 0, 0);
			var warp = Add<WarpIN>("WarpIn");
			warp.m_TransToObject = exit;
			var enemies = new[] { Create("Enemy1", null, typeof(BoxCollider2D)), Create("Enemy2", null, typeof(BoxCollider2D)) };
			foreach (var e in enemies) e.tag = "enemy";
			var warps = new int[2];
			for (int i = 0; i < 120; i++)
			{
				// Unity reports each physics step that an enemy is inside; one that came out at the exit walks on
				foreach (var e in enemies)
					if (e.transform.position.x < 20) warp.SendMessage("OnTriggerStay2D", e.GetComponent<Collider2D>());
					else e.transform.position += new Vector3(1, 0, 0);
				Engine.Step();
				// An enemy found at exactly x = 20 after the step is counted; the next frame moves
				// it to 21, so a count of 1 means it was warped once and not sent back again.
				for (int k = 0; k < 2; k++) if (enemies[k].transform.position.x == 20) warps[k]++;
			}
			Assert.Equal(new[] { 1, 1 }, warps);
		}

		[Fact]
		public void AFallingFloorRisesAgainAfterItsPauseAtTheTop()
		{
			Battle();
			var floor = new GameObject("FallFloor");
			var joint = floor.AddComponent<SliderJoint2D>();
			joint.useMotor = true;
			var fall = floor.AddComponent<GimmickFallCtrl>();
			fall.m_speed = 3f;
			fall.m_IntervalTime = 1f;
			Engine.Step();

			// At the top the floor's motor is switched off.
			joint.limitState = JointLimitState2D.UpperLimit;	// its motor has driven it to the top
			Engine.Step();
			Assert.False(joint.useMotor);
			// 1.5 s after it has fallen, more than the interval of 1 s, the motor is on again with
			// m_speed 3.
			joint.limitState = JointLimitState2D.LowerLimit;	// it has fallen
			Engine.RunFor(1.5f);
			Assert.True(joint.useMotor);
			Assert.Equal(3f, joint.motor.motorSpeed);
		}

		// ---- rules the battle rests on ----

		[Fact]
		public void ManaLevelsUpForItsCostAndStaysUnderItsCap()
		{
			var bm = Battle();
			var powerUp = GameObject.Find("PowerUpBtn");
			// Level 1 costs 50 to raise and caps mana at 150; the labels end with a space.
			Assert.Equal("Lv.1", bm.m_LevelLabel.text);
			Assert.Equal("50", bm.m_ProductCostLabe.text);
			Assert.EndsWith("/150 ", bm.m_ManaLabelNow.text);
			// The mask stays on while the mana is below the level-up cost and goes off once it
			// reaches it.
			Assert.True(bm.m_MaskSprite.gameObject.activeSelf);

			RunUntil(() => Mana() >= 50);
			Engine.Step();
			Assert.False(bm.m_MaskSprite.gameObject.activeSelf);
			int before = Mana();
			powerUp.SendMessage("OnClick");
			Engine.Step();

			Assert.Equal("Lv.2", bm.m_LevelLabel.text);
			Assert.Equal("100", bm.m_ProductCostLabe.text);
			// The same one-point allowance as for summoning, for the cost of 50.
			Assert.InRange(Mana(), before - 50, before - 49);
			Assert.EndsWith("/200 ", bm.m_ManaLabelNow.text);
			Assert.Equal("SE_07", SE());

			// Level 2 raises the cap to 200, and mana stays at 200/200 for 60 more frames.
			RunUntil(() => Mana() >= 200);
			Engine.Run(60);
			Assert.Equal("200/200 ", bm.m_ManaLabelNow.text);
		}

		[Fact]
		public void AUnitIsKnockedBackAtEachThirdOfItsLifeAndTakesNoHitsWhileKnockedBack()
		{
			Battle();
			Wave(false, "EnemyNormal", 1);
			RunUntil(() => Units("enemy").Length > 0);
			Engine.Step();
			var enemy = Units("enemy")[0];
			var sprite = enemy.GetComponent<CharaController>().m_SpriteWalkAnime;
			var axe = Add<GimmickAxe>("Axe");
			axe.m_AttackPoint = 340;	// a tenth of it, 34, to an enemy
			// Each hit is the axe's message followed by one step.
			Action hit = () => { axe.SendMessage("OnTriggerEnter2D", enemy.GetComponent<Collider2D>()); Engine.Step(); };

			hit();	// 100 -> 66: a step is ceil(100 / 3) + 1 = 35, so the first knockback is at 65
			Assert.Equal("EnemyNormal_walk_ssa", sprite.Animation.name);
			hit();	// 66 -> 32
			Assert.Equal("EnemyNormal_damage_ssa", sprite.Animation.name);
			Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.x < 0);
			hit();	// ignored while knocked back
			Engine.RunFor(1.5f);	// walking again, while the knockback's 2.5 s lockout still runs
			// enemy == null would be true once the enemy is destroyed; it must still be alive
			// here.
			Assert.False(enemy == null);
			Assert.Equal("EnemyNormal_walk_ssa", sprite.Animation.name);

			hit();	// 32 -> -2: lethal even inside the lockout
			RunUntil(() => enemy == null, 300);
			Assert.True(enemy == null);
		}

		[Fact]
		public void EnemyWavesStopAtTheAppearCap()
		{
			Battle();
			Wave(false, "EnemyNormal", 1, infinite: true);
			Engine.Run(40);

			// Enemies stop at the appear cap minus 10.
			int cap = MonoSingleton<GlobalDataManager>.Instance.g_CharaApperCountMax - 10;
			Assert.Equal(cap, Units("enemy").Length);
			// A killed enemy is replaced within two frames, and the count stays at the cap.
			UnityEngine.Object.Destroy(Units("enemy")[0]);
			Engine.Run(2);
			Assert.Equal(cap, Units("enemy").Length);
		}

		[Fact]
		public void TheItemsBroughtInShowOnTheHudAndTakeEffect()
		{
			// The items are marked as taken and their HUD icons added before the first frame, as
			// the item selection would leave them.
			var bm = Battle(scene: () => {
				var items = MonoSingleton<GlobalDataManager>.Instance.g_UseItemList;
				items.SpeedUp = 1;
				items.ManaMax = 1;
				Add<ItemDisp>("ItemSpeedUp").m_ItemName = ItemDisp.ItemName.SpeedUp;
				Add<ItemDisp>("ItemManaMax").m_ItemName = ItemDisp.ItemName.ManaMax;
				Add<ItemDisp>("ItemBomb").m_ItemName = ItemDisp.ItemName.Bomb;
			});

			Assert.True(GameObject.Find("ItemSpeedUp").activeSelf);
			Assert.True(GameObject.Find("ItemManaMax").activeSelf);
			// The Bomb was not taken, so its icon is no longer found.
			Assert.Null(GameObject.Find("ItemBomb"));
			// SpeedUp runs the battle at 3, and ManaMax starts it at the top level with a cap of
			// 500.
			Assert.Equal(3f, Time.timeScale);
			Assert.Equal("Lv.Max", bm.m_LevelLabel.text);
			Assert.EndsWith("/500 ", bm.m_ManaLabelNow.text);
		}

		[Fact]
		public void TheFirstTimeHintShowsForTenSecondsOnlyOnTheFirstPlay()
		{
			Battle(scene: () => Add<BattleInfoPanel>("BattleInfoPanel"));
			Assert.NotNull(GameObject.Find("BattleInfoPanel"));
			// 9 s of battle time pass at 1.5 times speed and the hint stays; after 2 s more, 11 in
			// all, it is gone.
			Engine.RunFor(9f / 1.5f, 1f / 60f);
			Assert.NotNull(GameObject.Find("BattleInfoPanel"));
			Engine.RunFor(2f / 1.5f, 1f / 60f);
			Assert.Null(GameObject.Find("BattleInfoPanel"));

			// Reloading the same stage and adding the panel again, its first frame already removes
			// it, because this is no longer the first play.
			Application.LoadLevel(Application.loadedLevelName);
			Add<BattleInfoPanel>("BattleInfoPanel");
			Engine.Step();
			Assert.Null(GameObject.Find("BattleInfoPanel"));
		}

		/// <summary>The field (BaseUI) with its bounds, 60 by 20 around the origin.</summary>
		static void Field()
		{
			var field = GameObject.Find("BaseUI");
			// A 60 by 20 field centred on the origin runs from x = -30 to 30, the limits the
			// camera and field tests use.
			field.AddComponent<SpriteRenderer>().bounds = new Bounds(Vector3.zero, new Vector3(60, 20, 0));
			field.AddComponent<ObjectUtil>();
		}

		[Fact]
		public void DraggingMovesTheBattleCameraAndAPinchZoomsIt()
		{
			Battle(scene: () => { Field(); Camera.main.gameObject.AddComponent<BattleCameraCtrl>(); });
			Gesture.DraggingStart(new DragInfo { isMouse = true, pos = new Vector2(640, 360) });
			// Dragging 100 px to the left moves the camera to the right.
			Gesture.Dragging(new DragInfo { isMouse = true, pos = new Vector2(540, 360), delta = new Vector2(-100, 0) });
			Gesture.DraggingEnd(new DragInfo { isMouse = true });
			Assert.True(Camera.main.transform.position.x > 0f);

			float size = Camera.main.orthographicSize;
			Gesture.Pinch(new PinchInfo { magnitude = 20f });
			Engine.Step();
			// A pinch of magnitude 20 widens the view by 0.7, checked to three places.
			Assert.Equal(size + 0.7f, Camera.main.orthographicSize, 3);
		}

		/// <summary>
		/// The swipe ends 300 px from the screen's middle, in the direction's x sign.
		/// </summary>
		static void Swipe(Vector2 direction, float speed) { Gesture.Swipe(new SwipeInfo { speed = speed, direction = direction, startPoint = new Vector2(640, 360), endPoint = new Vector2(640 + 300 * direction.x, 360) }); }

		[Fact]
		public void ASwipeGlidesTheBattleCameraToAStopOrToTheEdgeAgainAfterADragAway()
		{
			Battle(scene: () => { Field(); Camera.main.gameObject.AddComponent<BattleCameraCtrl>(); });
			var camera = Camera.main.transform;
			Swipe(Vector2.right, 1000f);	// 8 units a second, slowing down
			Engine.RunFor(3f);
			float x = camera.position.x;
			// A rightward swipe of speed 1000 glides the camera to between -3 and -2 in 3 s, and a
			// second later it has stopped.
			Assert.InRange(x, -3f, -2f);
			Engine.RunFor(1f);
			Assert.Equal(x, camera.position.x, 2);

			// The camera's x where the view's right side meets the field's at 30: 30 minus half
			// the view's width.
			float edge = 30f - Camera.main.orthographicSize * Camera.main.aspect;	// the field's right edge on the screen's
			// A fast leftward swipe stops at that edge instead of passing it.
			Swipe(-Vector2.right, 10000f);
			Engine.RunFor(3f);
			Assert.Equal(edge, camera.position.x, 3);
			Gesture.DraggingStart(new DragInfo { isMouse = true });
			Gesture.Dragging(new DragInfo { isMouse = true, delta = new Vector2(100, 0) });
			Gesture.DraggingEnd(new DragInfo { isMouse = true });
			// A drag away moves the camera off the edge by more than 1, and a slower swipe must
			// still stop exactly at the edge.
			Assert.True(camera.position.x < edge - 1f);
			Swipe(-Vector2.right, 1000f);
			Engine.RunFor(3f);
			Assert.Equal(edge, camera.position.x, 3);
		}

		[Fact]
		public void ASwipeGlidesTheField()
		{
			Battle(scene: () => { Field(); Add<BattleWindowCtrl>("BattleWindow"); });
			Gesture.Swipe(new SwipeInfo { speed = 1000f, direction = Vector2.right, startPoint = new Vector2(400, 360), endPoint = new Vector2(700, 360) });
			Engine.RunFor(0.5f, 1f / 60f);
			// The swipe must have moved the field itself (BaseUI) more than 1 to the right.
			Assert.True(GameObject.Find("BaseUI").transform.position.x > 1f);
		}

		/// <summary>
		/// The rock's collider is a trigger, and its life time is in seconds.
		/// </summary>
		static GameObject BigRockPrefab(string name, float lifeTime, GimmickRockfallBigCtrl.SpawnMode mode = GimmickRockfallBigCtrl.SpawnMode.ReSpawnerMode)
		{
			var prefab = Engine.CreatePrefab(name);
			prefab.AddComponent<Rigidbody2D>();
			prefab.AddComponent<CircleCollider2D>().isTrigger = true;
			var rock = prefab.AddComponent<GimmickRockfallBigCtrl>();
			rock.m_LifeTime = lifeTime;
			rock.m_SpawnMode = mode;
			return prefab;
		}

		/// <summary>
		/// The spawners' rocks are expected as direct children of BaseUI named after their prefab,
		/// so children are counted by name.
		/// </summary>
		static int OnField(string name) { return GameObject.Find("BaseUI").transform.Cast<Transform>().Count(t => t.name == name); }

		[Fact]
		public void RockSpawnersRepeatAfterTheirDelayFromTheCastleHitAndFromALateFirstTouch()
		{
			Battle(enemyCastleHP: 20);
			var sw = Add<EventSwitchEnemySpawn>("EventSwitch");
			var big = Add<GimmickSpawnerBigRocks>("BigRockSpawner");
			big.m_rocksSettings = new[] {
				new GimmickSpawnerBigRocks.rocksStatus { SpawnMode = GimmickSpawnerBigRocks.SpawnMode.CastleDamegeTriggerRepeat, SpCastleDamegeRate = 0.5f,
					SpCount = 3, SpRebornFlameMin = 60, rocksObjectPrefabs = BigRockPrefab("BigCastleRock", 100f) },
				new GimmickSpawnerBigRocks.rocksStatus { SpawnMode = GimmickSpawnerBigRocks.SpawnMode.GimmickToutchTriggerRepeat, EventSwitchEnemySpawn = sw,
					SpCount = 3, SpRebornFlameMin = 60, rocksObjectPrefabs = BigRockPrefab("BigTouchRock", 100f) } };
			var small = Add<GimmickSpawnerRocks>("RockSpawner");
			small.m_rocksSettings = new[] {
				new GimmickSpawnerRocks.rocksStatus { SpawnMode = GimmickSpawnerRocks.SpawnMode.CastleDamegeTriggerRepeat, SpCastleDamegeRate = 0.5f,
					SpCount = 3, SpRebornFlameMin = 60, rocksObjectPrefabs = Engine.CreatePrefab("CastleRock") },
				new GimmickSpawnerRocks.rocksStatus { SpawnMode = GimmickSpawnerRocks.SpawnMode.GimmickToutchTriggerRepeat, EventSwitchEnemySpawn = sw,
					SpCount = 3, SpRebornFlameMin = 60, rocksObjectPrefabs = Engine.CreatePrefab("TouchRock") } };
			var axe = Add<GimmickAxe>("Axe");
			axe.m_AttackPoint = 100;	// a tenth of it, 10, to the enemy castle
			// After 120 frames, past the first frame plus the 60-frame delay, the wait is counted
			// from the triggers and not from the start.
			Engine.Run(120);	// later than the first frame plus the delay

			// The axe brings the castle from 20 to 10 (the 0.5 rate) and a supporter touches the
			// switch in the same frame, starting all four repeats.
			axe.SendMessage("OnTriggerEnter2D", GameObject.Find("CastleEnemy").GetComponent<Collider2D>());
			sw.SendMessage("OnTriggerEnter2D", new GameObject("Unit") { tag = "supporter" }.AddComponent<BoxCollider2D>());
			Engine.Run(2);
			var rocks = new[] { "BigCastleRock", "BigTouchRock", "CastleRock", "TouchRock" };
			// Each source sends one rock within 2 frames; 50 frames later it is still one, and by
			// 72 frames each has sent its second, 60 frames after the trigger.
			Assert.All(rocks, r => Assert.Equal(1, OnField(r)));
			Engine.Run(50);
			Assert.All(rocks, r => Assert.Equal(1, OnField(r)));
			Engine.Run(20);
			Assert.All(rocks, r => Assert.Equal(2, OnField(r)));
		}

		[Fact]
		public void ARockSwitchDropsItsRocksAgainWhenTouchedAgainAfterItsBigRockIsGone()
		{
			Battle();
			var sprite = Add<SsSprite>("RockSwitch");
			sprite.Animation = new SsAnimation { name = "RockSwitch" };	// the switch's resting animation
			var sw = sprite.gameObject.AddComponent<GimmickSwitchContoller>();
			sw.m_Mode = GimmickSwitchContoller.SwitchMode.BlueOnOffRepeat;
			sw.m_GimmickSwitch_BlueToOn = Add<SsSprite>("BlueToOn", sw.gameObject);
			var big = Add<GimmickSpawnerBigRocks>("BigRockSpawner");
			big.m_ParentSwitchObject = sw;
			big.m_rocksSettings = new[] { new GimmickSpawnerBigRocks.rocksStatus { SpawnMode = GimmickSpawnerBigRocks.SpawnMode.GimmickSwicthMode,
				SpRebornFlameMin = 600, rocksObjectPrefabs = BigRockPrefab("BigRock", 1f, GimmickRockfallBigCtrl.SpawnMode.SwicthMode) } };
			var small = Add<GimmickSpawnerRocks>("RockSpawner");
			small.m_rocksSettings = new[] { new GimmickSpawnerRocks.rocksStatus { SpawnMode = GimmickSpawnerRocks.SpawnMode.GimmickSwicthRepeatMode,
				SpRebornFlameMin = 600, rocksObjectPrefabs = Engine.CreatePrefab("Rock") } };
			sw.m_TargetObjects = new[] { big.gameObject, small.gameObject };
			var unit = new GameObject("Unit") { tag = "supporter" }.AddComponent<BoxCollider2D>();
			Engine.Step();

			sw.SendMessage("OnTriggerStay2D", unit);
			Engine.Run(2);
			Assert.Equal(1, OnField("BigRock"));
			Assert.Equal(1, OnField("Rock"));
			RunUntil(() => OnField("BigRock") == 0, 300);
			// The big rock, with a life of 1 s, is gone, and that resets the switch.
			Assert.Equal(0, OnField("BigRock"));	// gone: the switch is reset

			// Leaving and touching again drops one more of each: the new big rock, and a second
			// small rock next to the first.
			sw.SendMessage("OnTriggerExit2D", unit);
			sw.SendMessage("OnTriggerStay2D", unit);
			Engine.Run(2);
			Assert.Equal(1, OnField("BigRock"));
			Assert.Equal(2, OnField("Rock"));
		}

		[Fact]
		public void ADragThatTurnsAtTheFieldsEdgeMovesTheFieldWithTheFinger()
		{
			Battle(scene: () => { Field(); Add<BattleWindowCtrl>("BattleWindow"); });
			var field = GameObject.Find("BaseUI").transform;
			Action<float, float> drag = (x, y) => { Input.mousePosition = new Vector3(x, y, 0); Gesture.Dragging(new DragInfo { isMouse = true, pos = new Vector2(x, y) }); };
			// Two drags to the left from x = 1200: the first to 80 at y = 360, the second to 700
			// at y = 200.
			foreach (var y in new[] { 360f, 200f })	// two drags to the left, the second past the field's right edge
			{
				Input.mousePosition = new Vector3(1200, y, 0);
				Gesture.DraggingStart(new DragInfo { isMouse = true });
				drag(1200, y);
				drag(y == 360f ? 80 : 700, y);
			}
			// The field stops where its right edge meets the screen's: minus (30 minus half the
			// view's width).
			Assert.Equal(-(30f - Camera.main.orthographicSize * Camera.main.aspect), field.position.x, 3);

			// When the drag turns upward to y = 600, the field is picked up where it stands, so it
			// has not moved yet.
			drag(700, 600);	// the drag turns upward: the field is taken where it stands
			Assert.Equal(0f, field.position.y, 3);
			drag(700, 700);
			// The next 100 px upward move the field 100 / Screen.height of the view's full height,
			// 2 × orthographicSize.
			Assert.Equal(100f / Screen.height * 2f * Camera.main.orthographicSize, field.position.y, 3);
		}

		[Fact]
		public void ABigRockSpawnerSendsTheNextRockWhenTheLastOneIsGone()
		{
			Battle();
			var prefab = BigRockPrefab("BigRock", 1f);
			var spawner = Add<GimmickSpawnerBigRocks>("RockSpawner");
			spawner.m_rocksSettings = new[] { new GimmickSpawnerBigRocks.rocksStatus {
				// An endless big-rock spawner with a 30-frame rebirth delay: its first rock is
				// there after one frame.
				SpawnMode = GimmickSpawnerBigRocks.SpawnMode.GimmickBigRockMode, isInfiniteFlg = true, SpRebornFlameMin = 30, rocksObjectPrefabs = prefab } };
			Engine.Step();
			var first = GameObject.Find("BigRock");
			Assert.NotNull(first);

			RunUntil(() => first == null, 300);
			Assert.Null(GameObject.Find("BigRock"));
			// Once the first rock is gone after its 1 s life, the next one comes within 60 frames.
			RunUntil(() => GameObject.Find("BigRock") != null, 60);
			Assert.NotNull(GameObject.Find("BigRock"));
		}
	}
}
