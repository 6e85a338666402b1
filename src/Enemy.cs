/*
 * Moves its object slowly to the right each frame and pushes back any object tagged "supporter"
 * when a collision with it begins.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	void Start () {
        
	}
	
	void Update () {


        Vector2 _pos = (Vector2)gameObject.transform.position;
        // deltaTime / 5 makes the speed 0.2 units per second at any frame rate.
        _pos.x += Time.deltaTime / 5.0f;
        gameObject.transform.position = _pos;


	}
    void OnCollisionEnter2D(Collision2D col)
    {
        if ( col.gameObject.tag == "supporter")
        {
            Vector2 _pos = (Vector2)col.gameObject.transform.position;
            _pos.x -= Time.deltaTime ;
            col.gameObject.transform.position = _pos;
        }
    }
}
