/*
 * Runs scripted city-map events: Awake parses a text resource into named events of command lines,
 * and startEvent turns one event into a list of EventActor objects that Update steps through. Each
 * actor gets start once on becoming current, then execute and onGUI every frame until isDone holds
 * and, when isWaitClick asks for it, the left button is pressed. The actors here unlock a stage
 * and chapter in GlobalDataManager, jump to another event, or show a message until its OK button
 * is pressed. After the last actor, event state is cleared and the panel hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using GameDataEditor;

/// <summary>
/// By default isDone and isWaitClick both return true, so an actor that overrides neither finishes
/// at once but holds until a click.
/// </summary>
internal abstract class EventActor
{
    public virtual void start(EventManager evman)
    {
    }

    public virtual void execute(EventManager evman)
    {
    }

    public virtual void onGUI(EventManager evman)
    {
    }

    public virtual bool isDone()
    {
        return true;
    }

    public virtual bool isWaitClick(EventManager evman)
    {
        return true;
    }
}

internal class EventActorAddChapter : EventActor
{
    BaseObject m_object;
    private string m_OpenStageName;
    string m_value;
    string m_command;


    public EventActorAddChapter(string OpenStageName)
    {
        m_OpenStageName = OpenStageName;
    }

    /// <summary>
    /// All work happens here; with isDone true and no click wait, Update moves on in the next
    /// frame.
    /// </summary>
    public override void start(EventManager evman)
    {
        OpenNextStage(m_OpenStageName);
    }

    public override bool isWaitClick(EventManager evman)
    {
        return false;
    }

    public static EventActorAddChapter CreateInstance(string[] parameters, GameObject manager)
    {       
        // Only exactly one parameter, the stage name, is accepted; otherwise an error is logged
        // and null returned.
        if ( parameters.Length == 1 )
        {
            return new EventActorAddChapter(parameters[0]);
        }
        Debug.LogError("Failed to create an actor.");
        return null;
    }

    //================================ ステージデータセーブ
    void OpenNextStage(string openStageName)
    {
        //----------------------------------------------------------------
        // シェアフレームワークReadData
        //----------------------------------------------------------------
        GDEDataManager.Init("gde_data", false);
        // 次のステージ
        GDEStageDataData _StageData;
        // openStageName must name stage data in gde_data, as AppearancNextStage reads its fields,
        // and a save entry under it must already exist or the indexer below throws.
        GDEDataManager.DataDictionary.TryGetCustom(openStageName, out _StageData);
        AppearancNextStage(_StageData, 0);
        // 次のステージ
        GlobalDataManager.MapStageData SaveMapStageData = GlobalDataManager.Instance.dictSaveMapStageData[openStageName];
        SaveMapStageData.isNextStageOpenedFlg = true;
    }

    public void AppearancNextStage( GDEStageDataData stagedata ,int No )
    {
        // ----- ステージデータ追加 -----

        {
            // ステージロック解除
            string stageName = stagedata.SceneName;

            // A record is added only for a non-empty scene name not yet saved, so reopening a
            // stage keeps its saved progress.
            if (
                !GlobalDataManager.Instance.dictSaveMapStageData.ContainsKey(stageName) &&
                stageName != string.Empty
                )
            {
                GlobalDataManager.MapStageData MData = new GlobalDataManager.MapStageData();
                MData.CurrentStageClearTimes = 0;
                MData.isNextStageOpenedFlg = false;
                MData.StageClearExp = stagedata.StageClearExp;
                MData.StageNo = 0; // 01_00
                MData.StageName = stageName;
                MData.isTutorialPlay = false;
                MData.isTutorialComplate = false;
                MData.Conditions = string.Empty;
                GlobalDataManager.Instance.dictSaveMapStageData.Add(stageName, MData);
            }
        }

        {
            // チャプター差分システム。
            string ChapterName = stagedata.NextOpenChapterName;
            // Same rule for chapters; a chapter already listed keeps its first ChapterOpenOrder.
            if (
                !GlobalDataManager.Instance.dictSaveChapterOpendList.ContainsKey(ChapterName) &&
                ChapterName != string.Empty
                )
            {
                GlobalDataManager.ChapterOpendList COpenlist = new GlobalDataManager.ChapterOpendList();
                COpenlist.ChapterName = ChapterName;
                COpenlist.ChapterOpenOrder = No;
                GlobalDataManager.Instance.dictSaveChapterOpendList.Add(ChapterName, COpenlist);
            }
        }

    }
}

internal class EventActorCallEvent : EventActor
{
    private int m_eventIndex;

    public EventActorCallEvent(int eventIndex)
    {
        m_eventIndex = eventIndex;
    }

    public override void start(EventManager evman)
    {
        // startEvent replaces the running actor list, abandoning the rest of the calling event;
        // the partner stays set.
        evman.startEvent(m_eventIndex);
    }

    public override bool isWaitClick(EventManager evman)
    {
        return false;
    }

    public static EventActorCallEvent CreateInstance(string[] parameters, GameObject manager)
    {
        // Only the first parameter is used; an unknown name yields -1, which startEvent then uses
        // as a list index and throws.
        if ( parameters.Length >= 1 )
        {
            int eventIndex = manager.GetComponent<EventManager>().getEventIndexByName(parameters[0]);
            return new EventActorCallEvent(eventIndex);
        }
        Debug.LogError("Failed to create an actor.");
        return null;
    }
}

internal class EventActorConfirmation : EventActor
{
	BaseObject m_object;
	string m_text;
	bool m_isDone;

	/// <summary>
	/// Looked up at construction; GameObject.Find sees only active objects, and a miss makes
	/// GetComponent throw.
	/// </summary>
	UILabel label = GameObject.Find("MessegeText").GetComponent<UILabel>();
	UILabel MessegeTextCharaName = GameObject.Find("MessegeTextCharaName").GetComponent<UILabel>();
    UISprite CharaNameFlame = GameObject.Find("CharaNameFlame").GetComponent<UISprite>();

	public EventActorConfirmation(BaseObject baseObject, string text)
	{
		m_object = baseObject;
		m_text = text;

	}

	public override void onGUI(EventManager evman)
	{
		// Called every frame, so the click handler is set and the label rebuilt each time.
		EventManager eventManager = GameObject.Find("System").GetComponent<EventManager>();
		UIButton okBtn = eventManager.m_TextPanel.transform.FindChild("OkBtn").GetComponent<UIButton>();
		okBtn.transform.FindChild("OkBtnBackground").gameObject.SetActive(true);

		EventDelegate.Set(okBtn.onClick, onPressOkBtn);

		string text = m_text.Replace("[PlayerName]", GlobalDataManager.gSaveGameData.PlayerName);
		// 'Mayor,Hello' shows 'Mayor' in the name frame and 'Hello' as text; text after a second
		// comma is dropped, and with no comma the name is blanked and its frame made clear.
		string[] splitText = text.Split(','); // 名前,文章
		if ( splitText.Length > 1 )
		{
			CharaNameFlame.color = Color.white;
			MessegeTextCharaName.text = splitText[0];
			text = splitText[1];
		}
		else
		{
			MessegeTextCharaName.text = string.Empty;
			CharaNameFlame.color = Color.clear;
		}

		// Each '^' becomes a line break and a newline follows every piece, so 'Hi^there' shows
		// 'Hi' and 'there' on two lines with a newline after 'there' too.
		string[] splits = text.Split('^');

		StringBuilder ChangeReturnText = new StringBuilder();

		foreach( string t in splits )
		{
			ChangeReturnText.Append( t );
			ChangeReturnText.Append( Environment.NewLine );
		}

		label.text = ChangeReturnText.ToString();
	}

	public void onPressOkBtn()
	{
		// The only way this actor finishes; isWaitClick is false, so Update advances on the next
		// frame.
		m_isDone = true;
		SoundManager.Instance.PlaySE(11);
	}

	public override bool isDone()
	{
		return m_isDone;
	}

	public override bool isWaitClick(EventManager evman)
	{
		return false;
	}

	public static EventActorConfirmation CreateInstance(string[] parameters, GameObject manager, CityMapEvent ev)
	{
        ev.setCurrentActorName("EventActorConfirmation");
		if ( parameters.Length >= 2 )
		{
			BaseObject baseObject = manager.GetComponent<ObjectManager>().find(parameters[0]);
			if ( baseObject != null )
			{
				// Everything after the object name is rejoined with '\n': parameters 'npc', 'Hi',
				// 'again' give 'Hi\nagain'.
				string[] textLines = new string[parameters.Length - 1];
				Array.Copy(parameters, 1, textLines, 0, textLines.Length);
				return new EventActorConfirmation(baseObject, String.Join("\n", textLines));
			}
			else
			{
                ev.debugLogError("Can't find BaseObject(" + parameters[0] + ")");
				return null;
			}
		}
		else
		{
            ev.debugLogError("Out of Parameter");
			return null;
		}
	}
}

/// <summary>
/// 街マップのイベントを実行するクラス（"System" に付ける）
/// イベントは Resources のテキスト（m_EventFileName）から読む
///   [イベント名]
///   コマンド名 パラメータ ...
/// 1行が1つのアクターになり、上から順に実行する
/// </summary>
public class EventManager : MonoBehaviour
{
	/// <summary>
	/// Resources path read in Awake; if no asset is found, no events exist.
	/// </summary>
	public string m_EventFileName = "CityMapEvent";

	/// <summary>
	/// 文章を出すパネル（OkBtn, CharaNameFlame を子に持つ）
	/// </summary>
	public GameObject m_TextPanel;
	public UILabel m_MessegeText;

	private List<CityMapEvent> m_Events = new List<CityMapEvent>();

	// 実行中のイベントのアクター（実行中でなければ null）
	private List<EventActor> m_Actors = null;
	private int m_ActorIndex;

	// イベントの相手（タップされたオブジェクト）
	private BaseObject m_Partner = null;

	void Awake()
	{
		TextAsset eventText = Resources.Load<TextAsset>(m_EventFileName);
		if (eventText == null)
		{
			return;
		}
		CityMapEvent ev = null;
		// Trimming after splitting on '\n' also strips the '\r' of CRLF line ends.
		foreach (string line in eventText.text.Split('\n'))
		{
			string command = line.Trim();
			// 空行と # のコメントは飛ばす
			if (command == string.Empty || command.StartsWith("#"))
			{
				continue;
			}
			// '[Town]' opens an event named Town that owns the following lines; a command before
			// any header has no event to join and throws.
			if (command.StartsWith("[") && command.EndsWith("]"))
			{
				ev = new CityMapEvent(command.Substring(1, command.Length - 2));
				m_Events.Add(ev);
			}
			else
			{
				ev.m_CommandLines.Add(command);
			}
		}
	}

	void Start()
	{
		// イベントが無い間はパネルを出さない
		m_TextPanel.SetActive(false);
	}

	/// <summary>
	/// イベント名から番号を返す。無ければ -1
	/// </summary>
	public int getEventIndexByName(string eventName)
	{
		return m_Events.FindIndex(ev => ev.m_Name == eventName);
	}

	/// <summary>
	/// イベントを始める。実行中のイベントがあれば、そこから飛ぶ
	/// </summary>
	public void startEvent(int eventIndex)
	{
		// アクターはパネルの子を探すので、パネルを出してから作る
		m_TextPanel.SetActive(true);
		// Index -1 makes nextActor's increment land on the first actor; an event with no actors
		// ends at once.
		m_Actors = m_Events[eventIndex].createActors(gameObject);
		m_ActorIndex = -1;
		nextActor();
	}

	/// <summary>
	/// タップされたオブジェクトを相手にしてイベントを始める
	/// </summary>
	public void startEvent(int eventIndex, BaseObject partner)
	{
		// The partner is cleared only when an event finishes, so it survives jumps made by
		// EventActorCallEvent.
		m_Partner = partner;
		startEvent(eventIndex);
	}

	public bool isExecutingEvents()
	{
		return m_Actors != null;
	}

	/// <summary>
	/// 実行中のイベントの相手の名前。相手がいなければ null
	/// </summary>
	public string getExecutingEventsPartner()
	{
		if (!isExecutingEvents() || m_Partner == null)
		{
			return null;
		}
		return m_Partner.name;
	}

	void Update()
	{
		if (m_Actors == null)
		{
			return;
		}
		// execute and onGUI run before the done check, so an actor can finish and advance in the
		// same frame.
		EventActor actor = m_Actors[m_ActorIndex];
		actor.execute(this);
		actor.onGUI(this);
		// 終わったアクターは、クリック待ちならクリックで次へ
		if (!actor.isDone() || (actor.isWaitClick(this) && !Input.GetMouseButtonDown(0)))
		{
			return;
		}
		nextActor();
	}

	void nextActor()
	{
		m_ActorIndex++;
		if (m_ActorIndex >= m_Actors.Count)
		{
			// イベント終了
			m_Actors = null;
			m_Partner = null;
			m_MessegeText.text = string.Empty;
			m_TextPanel.SetActive(false);
			return;
		}
		// For EventActorCallEvent this re-enters startEvent, which has already started the new
		// event's first actor when this call returns.
		m_Actors[m_ActorIndex].start(this);
	}
}
