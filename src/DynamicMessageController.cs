using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mission message panel: slides in from one side, types its message letter by letter, then hides.
/// </summary>
public class DynamicMessageController : MonoBehaviour {
	[SerializeField]	private GameObject pnl_Message;
	[SerializeField]	private Text txt_Message;
	AudioSource audioSource;
	int messageCount;

	void Awake () {
		audioSource = GetComponent<AudioSource>();
	}

	public	 IEnumerator TypeText(PopupInEffects effect, AudioClip audio, string message, float secondsPerLetter, float secondsShown){
		int id = ++messageCount;
		Vector2 size = FindObjectOfType<Canvas>().GetComponent<RectTransform>().sizeDelta;
		UIElementAnimationController anim = pnl_Message.GetComponent<UIElementAnimationController>();
		switch (effect) {
		case PopupInEffects.Left:
			anim.SetStartPos(new Vector3(-size.x, 0, 0));
			break;
		case PopupInEffects.Right:
			anim.SetStartPos(new Vector3(size.x, 0, 0));
			break;
		case PopupInEffects.Top:
			anim.SetStartPos(new Vector3(0, size.y, 0));
			break;
		case PopupInEffects.Bottom:
			anim.SetStartPos(new Vector3(0, -size.y, 0));
			break;
		}
		txt_Message.text = string.Empty;
		pnl_Message.SetActive(false);
		pnl_Message.SetActive(true);
		if (audio && audioSource) {
			audioSource.clip = audio;
			audioSource.Play();
		}
		// A newer message takes the panel over: this one stops typing and leaves the hiding to it.
		for (int i = 1; i <= message.Length && id == messageCount; i++) {
			txt_Message.text = message.Substring(0, i);
			yield return new WaitForSeconds(secondsPerLetter);
		}
		yield return new WaitForSeconds(secondsShown);
		if (id == messageCount) {
			pnl_Message.SetActive(false);
		}
	}
}
