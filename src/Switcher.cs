/*
 * Trigger zone that registers itself with SniperManGameManager while a Player-tagged collider is
 * inside. The manager then shows the switch button and later reads these fields to run the
 * third-person sequence.
 */
using UnityEngine;

public class Switcher : MonoBehaviour {
	public		bool isObjective;
	public		int objectiveIndex;
	public		int time;
	public		float animOffset;
	public		Transform cameraPos;
	public		Transform thirdPersonPos;
	public		Transform playerTargetPos;
	public		Sprite spr_Objective;
	public		bool isSpawnEnemy;
	public		int spawnerIndex;
	void Start () {
		
	}
	
	void OnTriggerEnter(Collider col){
		if (col.tag.Equals("Player")) {
			Singleton<SniperManGameManager>.Instance.RegisterSwitcher(this);
		}
	}
	
	void OnTriggerExit(Collider col){
		if (col.tag.Equals("Player")) {
			Singleton<SniperManGameManager>.Instance.UnRegisterSwitcher(this);
		}
	}
}
