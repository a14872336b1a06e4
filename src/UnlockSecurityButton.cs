using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hold-to-unlock button: while held it fills the security bar every frame with the unlocking sound on.
/// </summary>
public class UnlockSecurityButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	bool isPressed;

	void Update () {
		if (isPressed) {
			Singleton<SniperManGameManager>.Instance.UpdateUnlockSecurityBar(this);
		}
	}

	public	 void OnPointerDown(PointerEventData eventData){
		SetIsPressed(true);
		Singleton<SniperManGameManager>.Instance.PlayUnlockingSound(true);
	}

	public	 void OnPointerUp(PointerEventData eventData){
		Singleton<SniperManGameManager>.Instance.PlayUnlockingSound(false);
		SetIsPressed(false);
		Singleton<SniperManGameManager>.Instance.ResetObjectiveWarning();
	}

	public	 void SetIsPressed(bool val){
		isPressed = val;
	}
}
