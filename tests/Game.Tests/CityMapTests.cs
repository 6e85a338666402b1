/*
 * Tests of the city map scene: each builds the scene's objects in code, drives them with simulated
 * taps, directly sent Unity messages and stepped frames, then checks positions, sprite animations,
 * panel state and the save data held by GlobalDataManager. Build makes the data manager first and
 * steps once so its singleton exists before the map, UI, event system, camera and player are
 * added. It then runs ten frames before handing back the City. Tap turns a world point into a
 * screen press through the city camera. The elder test also launches the whole game once to put a
 * typed name into the save before building.
 */
using System.IO;
using CreativeSpore.RpgMapEditor;
using UnityEngine;
using Xunit;
using static Game.Tests.Launcher;

namespace Game.Tests
{
	public class CityMapTests
	{
		/// <summary>The city map's objects that its scripts look up by name or take through Inspector fields.</summary>
		class City
		{
			public GlobalDataManager Data;
			public AutoTileMap Map;
			public Camera Camera;
			public GameObject Player, Panel, OkBtn;
			public PlayerMapController Hero;
			public EventManager Events;
		}

		/// <summary>
		/// Tests later read the shown animation's name and expect it to equal the prefab name given
		/// here.
		/// </summary>
		static SsSprite Anime(string name) { return Engine.CreatePrefab(name).AddComponent<SsSprite>(); }

		static City Build()
		{
			Engine.Reset();
			var city = new City();
			Add<CharaStatusInitLoad>("GlobalDataManager");
			// One frame runs before the singleton is read and the save is written, so the loader
			// added just above has acted by then.
			Engine.Step();
			city.Data = MonoSingleton<GlobalDataManager>.Instance;
			GlobalDataManager.gSaveGameData.CurrentStageName = "City001";	// as CommonCityDialog sets it
			// The field is static, so this value holds for every PlayerMapController, including
			// those in later tests.
			PlayerMapController.dist = 1.8f;

			Add<SsAssetDatabase>("SpriteStudioDatabase");
			Add<PopupCityItemOpen>("CityItemBtn");
			city.Map = Add<AutoTileMap>("Map");

			city.Panel = new GameObject("TextPanel");
			// The OK button is a child of the text panel; tests send OnClick to it to advance
			// event text.
			city.OkBtn = Add<UIButton>("OkBtn", city.Panel.transform).gameObject;
			new GameObject("OkBtnBackground").transform.parent = city.OkBtn.transform;
			Add<UISprite>("CharaNameFlame", city.Panel.transform);
			Add<UILabel>("MessegeTextCharaName", city.Panel.transform);
			var system = new GameObject("System");
			city.Events = system.AddComponent<EventManager>();
			city.Events.m_TextPanel = city.Panel;
			city.Events.m_MessegeText = Add<UILabel>("MessegeText", city.Panel.transform);
			system.AddComponent<ObjectManager>();
			var taps = system.AddComponent<MouseDragRaycaster>();
			// The raycaster shares the EventManager made above rather than a second one.
			taps.m_eventManager = city.Events;
			taps.m_detectionLayer = 1;

			city.Camera = Add<Camera>("Main Camera");
			city.Camera.tag = "MainCamera";
			// At z -10 the camera sits in front of the map and characters, which stay near z 0.
			city.Camera.transform.position = new Vector3(0f, 0f, -10f);
			city.Camera.gameObject.AddComponent<CityMapCameraController>();
			city.Camera.gameObject.AddComponent<PlayerFollowBehaviour>();

			city.Player = new GameObject("Player") { tag = "Player" };
			city.Player.AddComponent<BoxCollider2D>().size = new Vector2(0.28f, 0.22f);
			city.Player.AddComponent<BaseObject>();
			city.Player.AddComponent<PhysicPlayerBehaviour>();
			city.Hero = city.Player.AddComponent<PlayerMapController>();
			city.Hero._sprite = Add<SsSprite>("Sprite", city.Player.transform);
			city.Hero.boy_yoko = Anime("boy_yoko");
			city.Hero.boy_mae = Anime("boy_mae");
			city.Hero.boy_ushiro = Anime("boy_ushiro");
			city.Hero.m_TouchParticle = Engine.CreatePrefab("TouchParticle");
			// Ten frames let the added components start before any test taps or sends messages.
			Engine.Run(10);
			return city;
		}

		static void Tap(City city, Vector3 world)
		{
			// The point is projected through the camera's current position, so a tap made after
			// the camera has followed the hero still lands on the intended world point.
			Input.PressMouse(0, city.Camera.WorldToScreenPoint(world));
			Engine.Step();
		}

		[Fact]
		public void HeroWalksOnFreeTilesNotIntoABlockedOneAndTheCameraFollowsAndZooms()
		{
			var city = Build();
			// a wall of blocked tiles from x 0.96 to 1.28
			for (int y = -3; y <= 3; y++) city.Map.SetTileCollision(3, y, AutoTileMap.eTileCollisionType.BLOCK);

			// The tap lies past the wall, so the hero walks right and stops at it: 0.82 is the
			// wall's left edge 0.96 minus half the collider's 0.28 width.
			Tap(city, new Vector3(2f, 0f));
			Engine.RunFor(3f);
			Vector3 pos = city.Player.transform.position;
			Assert.InRange(pos.x, 0.5f, 0.82f);
			Assert.Equal("boy_yoko", city.Hero._sprite.Animation.name);
			// Walking right shows the side animation flipped; the elder facing left shows it
			// unflipped.
			Assert.True(city.Hero._sprite.hFlip);

			// Tapping straight below keeps x, so only the downward walk and its front animation
			// are tested.
			Tap(city, new Vector3(pos.x, -1.5f));
			Engine.RunFor(3f);
			Assert.True(city.Player.transform.position.y < -1f);
			Assert.Equal("boy_mae", city.Hero._sprite.Animation.name);
			Vector3 view = city.Camera.WorldToViewportPoint(city.Player.transform.position);
			// The camera keeps the hero centred across and a little below the middle, both checked
			// to one decimal place.
			Assert.Equal(0.5f, view.x, 1);
			Assert.Equal(0.4f, view.y, 1);
			// the view's corner lies on a whole screen pixel
			Vector3 corner = city.Camera.ScreenPointToRay(Vector3.zero).origin / (2f * city.Camera.orthographicSize / Screen.height);
			Assert.Equal(System.MathF.Round(corner.x), corner.x, 2);
			Assert.Equal(System.MathF.Round(corner.y), corner.y, 2);

			float size = city.Camera.orthographicSize;
			Input.SetAxis("Mouse ScrollWheel", 0.1f);
			Engine.RunFor(1f);
			// A positive scroll over one second must grow the orthographic size, showing more of
			// the map.
			Assert.True(city.Camera.orthographicSize > size + 0.05f);
		}

		[Fact]
		public void WarpZoneMovesTheFrozenHeroToItsExit()
		{
			var city = Build();
			var exit = new GameObject("WarpExit");
			exit.transform.position = new Vector3(5f, 5f, 0f);
			var warp = Add<TransPosition>("Warp");
			warp.m_TransToObject = exit;
			// One frame lets the warp start before it is triggered.
			Engine.Step();

			// The trigger message is sent directly instead of relying on physics overlap.
			warp.SendMessage("OnTriggerStay2D", city.Player.GetComponent<Collider2D>());
			Engine.RunFor(0.6f);
			Tap(city, Vector3.zero);	// frozen: the tap is not followed
			Engine.RunFor(1f);

			Assert.False(city.Hero.m_PlayerFleazeFlg);
			// The hero ends near, not on, the exit at (5, 5): 0.15 to its left and 0.2 below.
			Assert.Equal(4.85f, city.Player.transform.position.x, 2);
			Assert.Equal(4.8f, city.Player.transform.position.y, 2);
			// The camera has followed the hero to the exit horizontally.
			Assert.Equal(0.5f, city.Camera.WorldToViewportPoint(city.Player.transform.position).x, 1);
		}

		[Fact]
		public void ElderTurnsToTheHeroAndHisEventOpensAStageWhoseTextWaitsForOk()
		{
			// the name typed on the first start's panel is kept in the save that the city starts from
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			// The game is launched with a fresh temporary save folder so the typed name starts a
			// new save.
			Launcher.Launch();
			Click("StartButton", 2f);
			GameObject.Find("PlayerNamePanel").GetComponentInChildren<UIInput>().value = "Taro";
			GameObject.Find("PlayerNamePanel/PlayerNameOkButton").SendMessage("OnClick");
			Engine.RunFor(2f);
			FadeManager.Instance.LoadLevel("TransInfo", 0.5f);	// into the city, and back by its way to the map
			Engine.RunFor(1f);
			MonoSingleton<SceneManager>.Instance.ExitCityMap();
			Engine.RunFor(2f);
			// The player name is read from the static save after returning to the world map.
			Assert.Equal("worldmap", Application.loadedLevelName);
			Assert.Equal("Taro", GlobalDataManager.gSaveGameData.PlayerName);
			// The city is built after the launch; the greeting below expects the static save to
			// still hold the typed name.
			var city = Build();
			// The temporary save folder is removed once the name has been read back.
			Directory.Delete(Application.persistentDataPath, true);
			Application.persistentDataPath = "";
			var elder = Add<BaseObject>("Elder");
			elder.m_EventName = "Elder";
			// The elder stands right of the hero's start, so turning to the hero means facing
			// left.
			elder.transform.position = new Vector3(0.4f, 0f, 0f);
			elder.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
			var chara = elder.gameObject.AddComponent<MapCharaController>();
			chara.m_DirectionProperty = MapCharaController.DirectionProperty.stay;
			chara.m_DispSprite = Add<SsSprite>("Sprite", elder.transform);
			chara.m_SpriteAnime_Mae = Anime("elder_mae");
			chara.m_SpriteAnime_Ushiro = Anime("elder_ushiro");
			chara.m_SpriteAnime_Yoko = Anime("elder_yoko");
			Engine.Step();

			// The collision is sent directly so the elder counts as touched before the tap that
			// starts its talk.
			elder.SendMessage("OnCollisionEnter2D", new Collision2D { collider = city.Player.GetComponent<Collider2D>() });
			Tap(city, elder.transform.position);
			Engine.Step();
			Assert.Equal("長老", Text("MessegeTextCharaName"));
			Assert.StartsWith("よく来たな、Taroよ", city.Events.m_MessegeText.text);
			Assert.Equal("elder_yoko", chara.m_DispSprite.Animation.name);	// facing left, to the hero
			Assert.False(chara.m_DispSprite.hFlip);

			// the hero stays while the event runs
			Vector3 at = city.Player.transform.position;
			Tap(city, new Vector3(-1f, 0f));
			Engine.RunFor(0.5f);
			// A tap elsewhere during the event must leave the hero's x unchanged to three
			// decimals.
			Assert.Equal(at.x, city.Player.transform.position.x, 3);

			// OK jumps to the event that opens stage 2-1; its text waits for OK
			city.OkBtn.SendMessage("OnClick");
			Engine.Run(2);
			Assert.StartsWith("草原への道を開けておいたぞ", city.Events.m_MessegeText.text);
			Engine.RunFor(2f);
			Assert.True(city.Panel.activeSelf);
			// After two seconds of text the panel is still open and the stage is not yet recorded:
			// it is opened only on OK.
			Assert.False(city.Data.dictSaveMapStageData.ContainsKey("BattleGrassland001_02_01"));

			city.OkBtn.SendMessage("OnClick");
			Engine.Run(2);
			Assert.True(city.Data.dictSaveMapStageData.ContainsKey("BattleGrassland001_02_01"));
			Assert.True(city.Data.dictSaveChapterOpendList.ContainsKey("Chapter002_Grassland"));
			// After the last OK no event runs and the panel is closed.
			Assert.False(city.Events.isExecutingEvents());
			Assert.False(city.Panel.activeSelf);
		}

		[Fact]
		public void TownspersonWithNoStepKeepsItsPose()
		{
			var city = Build();
			// A block of tiles is marked as walls around the spot the townsperson is placed on.
			for (int x = 4; x <= 7; x++) for (int y = -8; y <= -5; y++) city.Map.SetTileCollision(x, y, AutoTileMap.eTileCollisionType.BLOCK);
			var chara = Add<MapCharaController>("Townsperson");	// walled in by tiles: every heading gives no step
			chara.transform.position = new Vector3(2f, 2f, 0f);
			chara.m_DispSprite = Add<SsSprite>("Sprite", chara.transform);
			chara.m_SpriteAnime_Mae = Anime("towna_mae");
			chara.m_SpriteAnime_Ushiro = Anime("towna_ushiro");
			chara.m_SpriteAnime_Yoko = Anime("towna_yoko");
			Engine.RunFor(4f);
			// x and y stay where they were set while z moves to 0.02; the front pose stays
			// unflipped.
			Assert.Equal(new Vector3(2f, 2f, 0.02f), chara.transform.position);
			Assert.Equal("towna_mae", chara.m_DispSprite.Animation.name);
			Assert.False(chara.m_DispSprite.hFlip);
		}

		[Fact]
		public void CityEventOpensTheCityChapterAndTheStageRecordItsItemsAreKeptIn()
		{
			var city = Build();
			// The city's own event is started by looking its index up by name.
			city.Events.startEvent(city.Events.getEventIndexByName("City001"));
			Engine.Run(2);
			city.OkBtn.SendMessage("OnClick");
			Engine.Run(2);
			Assert.True(city.Data.dictSaveChapterOpendList.ContainsKey("City001"));
			// The stage record for the city is created with an empty list of picked item UIDs.
			Assert.Empty(city.Data.dictSaveMapStageData["City001"].PlacementItemUID);
			Assert.False(city.Events.isExecutingEvents());
		}

		/// <summary>
		/// Builds an item with its UID, a pickup gimmick and a child pickup animation; the UID is
		/// the stage name plus a suffix, the form the stage record stores.
		/// </summary>
		static GimmickCityItemGet Item(string name, string uid, Vector3 at)
		{
			var item = Add<ItemUID>(name);
			item.uid = uid;
			item.transform.position = at;
			var get = item.gameObject.AddComponent<GimmickCityItemGet>();
			get.m_ThisItemName = "Herb";
			get.m_DispText = "薬草を手に入れた";
			get.m_ItemPickupAnime = new GameObject("PickupAnime");
			get.m_ItemPickupAnime.transform.parent = item.transform;
			return get;
		}

		[Fact]
		public void PickedItemIsAddedOnceRecordedAndGoneAfterOk()
		{
			var city = Build();
			// The stage record must exist before a pick so the item's UID can be added to it.
			city.Data.dictSaveMapStageData.Add("City001", new GlobalDataManager.MapStageData { StageName = "City001" });
			var herb = Item("Herb1", "City001_01", new Vector3(1f, 0f, 0f));
			Item("Herb2", "City001_02", new Vector3(-1f, 0f, 0f));
			var elder = Add<BaseObject>("Elder");	// a townsperson on the herb's spot: the tap that takes it starts no talk
			elder.m_EventName = "Elder";
			elder.transform.position = herb.transform.position;
			elder.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
			Engine.Step();

			herb.SendMessage("OnTriggerEnter2D", city.Player.GetComponent<Collider2D>());
			Tap(city, herb.transform.position);
			// Tapping twice must still add the herb only once.
			Tap(city, herb.transform.position);
			Engine.RunFor(1f);
			Assert.Equal(1, city.Data.dictSaveOwnedItems["Herb"].RetentionNumber);
			Assert.Equal(new[] { "City001_01" }, city.Data.dictSaveMapStageData["City001"].PlacementItemUID);
			Assert.Equal("薬草を手に入れた", city.Events.m_MessegeText.text);
			Assert.True(city.Panel.activeSelf);
			Assert.Equal(0f, city.Player.transform.position.x, 3);	// held until OK

			city.OkBtn.SendMessage("OnClick");
			Engine.RunFor(1f);
			Assert.False(city.Panel.activeSelf);
			Assert.Null(GameObject.Find("Herb1"));
			// Only the picked herb is removed; the other herb on the map stays.
			Assert.NotNull(GameObject.Find("Herb2"));
			Assert.True(city.Player.transform.position.x > 0.2f);	// walks on to the tapped spot

			// the next visit places the map's items anew: the herb taken is not among them
			Item("Herb1", "City001_01", new Vector3(1f, 0f, 0f));
			Engine.Step();
			// A new item with a recorded UID is removed within one frame.
			Assert.Null(GameObject.Find("Herb1"));
		}

		[Fact]
		public void ShopPanelShownAgainAfterItsCloseReportsShowing()
		{
			// The shop test needs no city, so it resets the engine without Build.
			Engine.Reset();
			var panel = Add<ShopPanelControl>("ShopPanel");
			var close = Button("CloseBtn", panel.gameObject, panel, "close");
			Assert.True(panel.updateMessage("show", null));
			Launcher.Tap(close.GetComponent<UIButton>());
			// Right after its close button, an empty message reports the panel as not showing.
			Assert.False(panel.updateMessage(string.Empty, null));

			Assert.True(panel.updateMessage("show", null));
			// Shown again after the close, the panel reports showing and stays active.
			Assert.True(panel.updateMessage(string.Empty, null));
			Assert.True(panel.gameObject.activeSelf);
		}
	}
}
