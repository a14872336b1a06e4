/*
 * Slides a UI element in whenever it is enabled: it snaps the RectTransform to startPos, waits
 * startWait seconds, then tweens to moveToPos with LeanTween, using speed as the duration in
 * seconds.
 */
using UnityEngine;

public class UIElementAnimationController : MonoBehaviour {
    public Vector3 startPos, moveToPos;
    public float startWait;
    public float speed = 0.1f;
    public LeanTweenType type = LeanTweenType.easeOutBack;
    void OnEnable()
    {
        GetComponent<RectTransform>().anchoredPosition = startPos;
        Invoke("animateElement", startWait);
    }

    void animateElement()
    {
        LeanTween.move(GetComponent<RectTransform>(), moveToPos, speed).setEase(type);
    }
    public void SetStartPos(Vector3 pos)
    {
        // Takes effect only on the next enable.
        startPos = pos;
    }
}
