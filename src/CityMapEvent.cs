/*
 * Holds one city-map event as a name plus text command lines, and turns those lines into
 * EventActor objects when the event runs. createActors splits each line, picks an actor factory by
 * the first word, and records that word first so that debugLogError can name the command being
 * built.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 街マップのイベント1つ分（イベント名とコマンド行）
/// 実行する時にコマンド行からアクターを作る
/// </summary>
public class CityMapEvent {

	public string m_Name;
	public List<string> m_CommandLines = new List<string>();

	/// <summary>
	/// 今作っているアクター名（エラー表示用）
	/// </summary>
	private string m_CurrentActorName = string.Empty;

	public CityMapEvent( string name ) {
		m_Name = name;
	}

	public void setCurrentActorName( string actorName ) {
		m_CurrentActorName = actorName;
	}

	public void debugLogError( string message ) {
		Debug.LogError( "CityMapEvent[" + m_Name + "] " + m_CurrentActorName + " : " + message );
	}

	/// <summary>
	/// 1行「コマンド名 パラメータ ...」（空白区切り）から1つのアクターを作る
	/// 作れなかった行は飛ばす
	/// </summary>
	internal List<EventActor> createActors( GameObject manager ) {
		List<EventActor> actors = new List<EventActor>();
		foreach ( string line in m_CommandLines ) {
			// Spaces and tabs both separate words, and repeated separators make no empty entries.
			// "CallEvent  next\tA" gives the command CallEvent and the parameters next and A.
			string[] words = line.Split( new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries );
			string[] parameters = new string[words.Length - 1];
			Array.Copy( words, 1, parameters, 0, parameters.Length );

			setCurrentActorName( words[0] );
			EventActor actor = null;
			switch ( words[0] ) {
			case "Confirmation":	// 名前の枠付きの文章を出してOKを待つ
				actor = EventActorConfirmation.CreateInstance( parameters, manager, this );
				break;
			case "CallEvent":		// 別のイベントへ飛ぶ
				actor = EventActorCallEvent.CreateInstance( parameters, manager );
				break;
			case "AddChapter":		// ステージとチャプターを開ける
				actor = EventActorAddChapter.CreateInstance( parameters, manager );
				break;
			default:
				debugLogError( "Unknown command" );
				break;
			}
			// Unknown commands, and factories that return null, add no actor, so the list can be
			// shorter than m_CommandLines.
			if ( actor != null ) {
				actors.Add( actor );
			}
		}
		return actors;
	}
}
