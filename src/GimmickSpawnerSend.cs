/*
 * Tells the assigned GimmickSpawner when this object is destroyed.
 */
using UnityEngine;

public class GimmickSpawnerSend : MonoBehaviour {

	public GimmickSpawner parentObject;

	void OnDestroy(){
		if(parentObject != null){
			parentObject.SpawnerObjectDestoryed();
		}
	}
}
