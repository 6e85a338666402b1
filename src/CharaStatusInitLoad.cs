/*
 * Reads every record of the "CharaStatus" schema from the Game Data Editor data, copies each one
 * field by field into a CharaStatus, and registers it in the static
 * GlobalDataManager.dictCharaStatus under its key_CharaName. createCharaStatusInitFromGDE
 * initialises the data manager, enumerates the schema's keys and passes each record to
 * ConvertData, which builds the entry, inserts it and reports success. Names already in the shared
 * dictionary are never replaced, so entries from an earlier call stay in place.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using GameDataEditor;

//GDEのデータからキャラステータスを読み込み、辞書に登録するクラス
public class CharaStatusInitLoad : GlobalDataManager {
	
	private bool isInsideOfBlock;
	private string m_debugCharaName;
	private string m_debugColumn;
	public string m_caharaStatusFiles;

	private Regex tabSplitter = new Regex(@"\t+");

	private List<string> commandLines = new List<string>();

	
	//GDEのデータを読み込みパースし、最後に変換したデータの成否を返す
	public bool createCharaStatusInitFromGDE(){
		
		// Starts false, so a schema with no keys makes the method return false without converting
		// anything.
		bool isCharaStatusInitLoad_ComplateFlg = false;

		// Initialisation from "gde_data" comes first, because the key query and the per-key
		// lookups below read from this manager.
		GameDataEditor.GDEDataManager.Init( "gde_data", false );
		
		List<string> keys;
		GameDataEditor.GDEDataManager.GetAllDataKeysBySchema( "CharaStatus", out keys );
		
		List<GameDataEditor.GDECharaStatusData> dataList = new List<GameDataEditor.GDECharaStatusData>();
		
		
		// The return inside the lambda only ends the current callback, so ForEach still visits
		// every key and the flag ends up holding the last key's result; if key A fails and then
		// key B succeeds, the method returns true.
		keys.ForEach( key => {

			GameDataEditor.GDECharaStatusData curCharaStatusData;
			// This lookup's result goes to ConvertData without a check; there, the try block turns
			// any exception from reading the record into a false result.
			GameDataEditor.GDEDataManager.DataDictionary.TryGetCustom<string, object, GameDataEditor.GDECharaStatusData>( key, out curCharaStatusData );
			
			isCharaStatusInitLoad_ComplateFlg = ConvertData( key, curCharaStatusData );
				
			if( !isCharaStatusInitLoad_ComplateFlg){
				return;
			}

		});

		
		
		return isCharaStatusInitLoad_ComplateFlg;
	}
	
	
	/// <summary>
	/// Builds a CharaStatus from one GDE record and adds it to the shared dictionary, keyed by the
	/// record's key_CharaName rather than the GDE key passed in; it logs and returns false if the
	/// copy or the insert throws, and returns true otherwise.
	/// </summary>
	private bool ConvertData( string key, GameDataEditor.GDECharaStatusData data ){
		
		
		try {
			CharaStatus tmp_CharaStatus = new CharaStatus();
			tmp_CharaStatus.key_CharaName = data.key_CharaName;
			tmp_CharaStatus.CharaType = data.CharaType;
			tmp_CharaStatus.Rarity = data.Rarity;
			tmp_CharaStatus.isSupporter = data.isSupporter;
			tmp_CharaStatus.HitPoint = data.HitPoint;
			tmp_CharaStatus.AttackPoint = data.AttackPoint;
			tmp_CharaStatus.DefencePoint = data.DefencePoint;
			tmp_CharaStatus.AttackInterval = data.AttackInterval;
			tmp_CharaStatus.AttackType = data.AttackType;
			tmp_CharaStatus.AttackRange = data.AttackRange;
			tmp_CharaStatus.AttackRangeHeight = data.AttackRangeHeight;
			tmp_CharaStatus.AttackEventFlame = data.AttackEventFlame;
			tmp_CharaStatus.AttackEffectFlame = data.AttackEffectFlame;
			tmp_CharaStatus.WalkSpeed = data.WalkSpeed;
			tmp_CharaStatus.WalkSpeedMax = data.WalkSpeedMax;
			tmp_CharaStatus.Score = data.Score;
			tmp_CharaStatus.ChanegeExp = data.ChanegeExp;
			tmp_CharaStatus.NockBack = data.NockBack;
			tmp_CharaStatus.Ability = data.Ability;
			tmp_CharaStatus.AbilityAttackRate = data.AbilityAttackRate;
			tmp_CharaStatus.AbilityDefenceRate = data.AbilityDefenceRate;
			tmp_CharaStatus.AbilityProbability = data.AbilityProbability;
			tmp_CharaStatus.ClimbingPower = data.ClimbingPower;
			tmp_CharaStatus.ExpInitValue = data.ExpInitValue;
			tmp_CharaStatus.ExpIncValue = data.ExpIncValue;
			tmp_CharaStatus.ProductTime = data.ProductTime;
			tmp_CharaStatus.ProductCostInit = data.ProductCostInit;
			tmp_CharaStatus.SpriteNameClass1 = data.SpriteNameClass1;
			tmp_CharaStatus.SpriteNameClass2 = data.SpriteNameClass2;
			tmp_CharaStatus.SpriteNameClass3 = data.SpriteNameClass3;
			tmp_CharaStatus.CharaNameClass1 = data.CharaNameClass1;
			tmp_CharaStatus.CharaNameClass2 = data.CharaNameClass2;
			tmp_CharaStatus.CharaNameClass3 = data.CharaNameClass3;
			tmp_CharaStatus.ItemNameClass1 = data.ItemNameClass1;
			tmp_CharaStatus.ItemNameClass2 = data.ItemNameClass2;
			tmp_CharaStatus.ItemNameClass3 = data.ItemNameClass3;
			tmp_CharaStatus.Friction = data.Friction;
			tmp_CharaStatus.CharaInfomation1 = data.CharaInfomation1;
			tmp_CharaStatus.CharaInfomation2 = data.CharaInfomation2;
			tmp_CharaStatus.CharaInfomation3 = data.CharaInfomation3;
			tmp_CharaStatus.CharaProperty1 = data.CharaProperty1;
			tmp_CharaStatus.CharaProperty2 = data.CharaProperty2;
			tmp_CharaStatus.CharaProperty3 = data.CharaProperty3;
			tmp_CharaStatus.DispCharaNameClass1 = data.DispCharaNameClass1;
			tmp_CharaStatus.DispCharaNameClass2 = data.DispCharaNameClass2;
			tmp_CharaStatus.DispCharaNameClass3 = data.DispCharaNameClass3;
			tmp_CharaStatus.DispCharaPosX = data.DispCharaPosX;
			tmp_CharaStatus.DispCharaPosY = data.DispCharaPosY;
			tmp_CharaStatus.DispCharaScale = data.DispCharaScale;
			tmp_CharaStatus.LimitGacha = data.LimitGacha;
			// This is set only after every field has been copied, so an exception during the copy
			// logs the previous record's name, or nothing for the first record.
			m_debugCharaName = tmp_CharaStatus.key_CharaName;


			// For a duplicate name the entry registered first is kept and this one is dropped, yet
			// the method still reports success.
			if(!GlobalDataManager.dictCharaStatus.ContainsKey(tmp_CharaStatus.key_CharaName)){
				GlobalDataManager.dictCharaStatus.Add(tmp_CharaStatus.key_CharaName,tmp_CharaStatus);
			}
		}catch (Exception) {
			Debug.Log("CharaStatusInitLoad:" + m_debugCharaName + " Column:" + m_debugColumn +"  ");
			return false;
		}
		Debug.Log("CharaStatusInitLoad:DataLoadComplate!!");
		return true;
	}
	
}
