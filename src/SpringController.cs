/*
 * Bounces supporter characters standing on a spring when the spring is clicked. OnTriggerStay2D
 * gathers colliders tagged m_TargetChara and Update clears them, so the list holds only contacts
 * reported since the last Update. A click starts the bounding animation and calls Jumpping on each
 * gathered character. The animation-finished callback then returns to the wait animation and
 * allows the next click.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// バネ機能
/// </summary>
public class SpringController : MonoBehaviour {
	public float m_SpringPowerX = 100;
	public float m_SpringPowerY = 450;
	
	// バネギミックについた瞬間に弾む対象のキャラクター(リソース名称)
	public string m_TargetChara = "supporter";
	
	protected List<Collider2D> m_contactingObjects = new List<Collider2D>();
	
	public SsSprite m_SpringWaitAnime;
    private SsAssetDatabase _ssDatabase;	
	
	private bool m_isJumpingFlg = false;
	
	void OnTriggerStay2D( Collider2D col ) {
		if(col.gameObject.tag == m_TargetChara){
			m_contactingObjects.Add( col );
		}
	}
	
    void OnTriggerExit2D( Collider2D col ) {
		if(col.gameObject.tag == m_TargetChara){
		}
	}
	
	void Start () {
		m_SpringWaitAnime = gameObject.GetComponent<SsSprite>();
		_ssDatabase = GameObject.Find("SpriteStudioDatabase").GetComponent<SsAssetDatabase>();
		if( m_SpringWaitAnime ){
			m_SpringWaitAnime.AnimationFinished = Callback_AnimationFinished;
			m_SpringWaitAnime.PlayCount = 0;
			m_SpringWaitAnime.Speed = 1;
			
		}else{
			Debug.LogError( "SsSprite Not Found. " + this.gameObject.name );
		}
	}
	
	// Update is called once per frame
	void Update () {
		m_contactingObjects.Clear();
	}
	
	void OnMouseDown() {
		// PlayCount 1 plays the bounding animation once so that AnimationFinished fires; until it
		// does, m_isJumpingFlg makes further clicks do nothing.
		if(!m_isJumpingFlg){
			m_SpringWaitAnime.PlayCount = 1;
			m_isJumpingFlg = true;
			ChangeAnime ("spring_bounding_ssa");
			foreach( Collider2D col in m_contactingObjects ) {
				if(col != null && col.gameObject.GetComponent<CharaController>() != null){
				    col.gameObject.GetComponent<CharaController>().Jumpping(m_SpringPowerX, m_SpringPowerY);
				}
		    }
		}
	}
	
	public bool ChangeAnime( string name ) {
		// Looks up the animation by name in the shared SpriteStudio database and plays it; the
		// return value is always true.
		m_SpringWaitAnime.Animation = _ssDatabase.GetAnime( name );
		m_SpringWaitAnime.Play();
		
		return true;
	}
	
	protected void Callback_AnimationFinished( SsSprite sprite ) {
		
		ChangeAnime ("spring_wait_ssa");
		m_SpringWaitAnime.PlayCount = 0;
		m_isJumpingFlg = false;
	}
}
