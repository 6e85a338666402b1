/*
 * Declares an empty Unity component that adds no fields, methods or behavior.
 */
using UnityEngine;

public class NendTestCheck : MonoBehaviour {
}
