using UnityEngine;
using System.Collections;

/// <summary>
/// Full-screen fade: SetAlpha moves its CanvasGroup's alpha to a target over time; useStart fades in from black when the scene starts.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class FadeInOut : MonoBehaviour
{
    public bool useStart;
    CanvasGroup canvasGroup;

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void Start()
    {
        if (useStart)
        {
            canvasGroup.alpha = 1;
            SetAlpha(0, 1);
        }
    }

    public void SetAlpha(float alpha, float seconds)
    {
        StopAllCoroutines();
        if (seconds <= 0)
        {
            canvasGroup.alpha = alpha;
        }
        else
        {
            StartCoroutine(Fade(alpha, seconds));
        }
    }

    IEnumerator Fade(float alpha, float seconds)
    {
        float from = canvasGroup.alpha;
        float t = 0;
        while (t < seconds)
        {
            t += Time.unscaledDeltaTime;
            canvasGroup.alpha = Mathf.Lerp(from, alpha, t / seconds);
            yield return null;
        }
    }
}
