/*
 * Exposes an array of GameObjects as a public field, with no behaviour of its own.
 */
using UnityEngine;

public class CommonHold : MonoBehaviour {
	public GameObject[] m_CommonObjects;
}
