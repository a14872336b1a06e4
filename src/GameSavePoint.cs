using UnityEngine;

/// <summary>
/// Save point: offers the Save button while the player stands in it, and retires once its key is 1.
/// </summary>
public class GameSavePoint : MonoBehaviour {
	public		string pointName;

	void Start () {
		InitSavePoint();
	}

	public	 void InitSavePoint(){
		if (GameConfiguration.GetIntegerGameKeyValue(pointName).Equals(1)) {
			gameObject.SetActive(false);
		}
	}

	void OnTriggerEnter(Collider col){
		if (col.tag.Equals("Player") && !GameConfiguration.GetIntegerGameKeyValue(pointName).Equals(1)) {
			Singleton<SniperManGameManager>.Instance.SetSaveGameButton(this, true);
		}
	}

	void OnTriggerExit(Collider col){
		if (col.tag.Equals("Player")) {
			Singleton<SniperManGameManager>.Instance.SetSaveGameButton(null, false);
		}
	}
}
