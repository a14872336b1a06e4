using UnityEngine;

/// <summary>
/// One menu screen under UIManager, shown and hidden at once.
/// </summary>
public class UIScreen : MonoBehaviour
{
    public UIScreenType screenID;

    public bool isVisible
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    public void Show(System.Action callback)
    {
        gameObject.SetActive(true);
        if (callback != null)
        {
            callback();
        }
    }

    public void Hide(System.Action callback)
    {
        gameObject.SetActive(false);
        if (callback != null)
        {
            callback();
        }
    }
}
