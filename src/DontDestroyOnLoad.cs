/*
 * Keeps this object alive across scene loads by marking it in Awake.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
    void Awake()
    {
	    DontDestroyOnLoad(this);
    }

	void Start () {
	
	}
	
	void Update () {
	
	}
}
