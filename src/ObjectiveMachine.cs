using UnityEngine;

/// <summary>
/// Security machine the player unlocks by holding the unlock button inside its trigger.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class ObjectiveMachine : MonoBehaviour {
	public		int objectiveIndex;
	public		int count;
	public		bool isObjectivesToComplete;
	public		int completedObjectIndex;
	public		float animOffset;
	public		Transform cameraPos;
	public		Transform thirdPersonPos;
	public		Sprite spr_Objective;

	void OnTriggerEnter(Collider col){
		if (col.tag.Equals("Player")) {
			Singleton<SniperManGameManager>.Instance.RegisterThisMachine(this);
		}
	}

	void OnTriggerExit(Collider col){
		if (col.tag.Equals("Player")) {
			Singleton<SniperManGameManager>.Instance.UnRegisterThisMachine(this);
		}
	}

	public	 void UnlockedSecurity(){
		// The unlock button hides under the finger, so its release never stops the sound.
		GetComponent<AudioSource>().enabled = false;
		Singleton<SniperManGameManager>.Instance.EnableFirstPerson();
		Singleton<SniperManGameManager>.Instance.CompleteObjective(objectiveIndex);
	}
}
