/*
 * Modal popup with up to three buttons, shown in one of two ways. One Show overload grows it from
 * its current scale with a smoothed scale and alpha animation. The other shows it at full size and
 * enables a UIElementAnimationController after giving it a start offset from a canvas edge. Each
 * Show resets the buttons, fills the title, description and labels, and binds each label's action
 * from the params array in order. Dismiss turns off the slide and scales to zero, and reaching
 * zero clears every button listener.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIPopup : MonoBehaviour
{
    /// <summary>
    /// Gates Update: set when a target scale is chosen, cleared once the scale gets within 0.01 of
    /// it.
    /// </summary>
    private bool isScaling;
    private float targetScale;
    private float currentScale;
    private float currentVelocity;
    private CanvasGroup canvasGroup;
    private Text title, description, button1Text, button2Text, button3Text;
    private Button button1, button2, button3;
    private GameObject buttons;
    /// <summary>
    /// Show and Dismiss set targetScale directly, so this flag changes only when isVisible is
    /// assigned.
    /// </summary>
    [HideInInspector] [SerializeField] private bool visibility = true;
    /// <summary>
    /// Smooth time for SmoothDamp, roughly how many seconds the scale takes to reach its target.
    /// </summary>
    private float timeToScale = 0.15f;
    UIElementAnimationController uiCom;
    AudioSource audioSource;

    #region PUBLIC ATTRIBUTE

    public bool isVisible
    {
        get
        {
            return visibility;
        }
        set
        {
            visibility = value;
            if (value)
                targetScale = 1f;
            else
                targetScale = 0f;

            isScaling = true;
        }
    }

    #endregion

    #region UNITY FUNCTION

    private void Awake()
    {
        canvasGroup = transform.GetComponent<CanvasGroup>();
        // Found by fixed names: Title under the first grandchild, Description and Buttons as
        // direct children, and each label as its button's first child, so the prefab must keep
        // this layout.
        title = transform.GetChild(0).GetChild(0).Find("Title").GetComponent<Text>();
        description = transform.Find("Description").GetComponent<Text>();
        buttons = transform.Find("Buttons").gameObject;
        button1 = buttons.transform.Find("Button1").GetComponent<Button>();
        button2 = buttons.transform.Find("Button2").GetComponent<Button>();
        button3 = buttons.transform.Find("Button3").GetComponent<Button>();
        button1Text = button1.transform.GetChild(0).GetComponent<Text>();
        button2Text = button2.transform.GetChild(0).GetComponent<Text>();
        button3Text = button3.transform.GetChild(0).GetComponent<Text>();
        uiCom = GetComponent<UIElementAnimationController>();
        audioSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if (isScaling)
        {
            ScaleAnimation();
        }
    }

    #endregion

    #region SCALE ANIMATION

    private void ScaleAnimation()
    {
        // Scale Up / Down using Smooth Damp
        currentScale = Mathf.SmoothDamp(transform.localScale.x, targetScale, ref currentVelocity, timeToScale);
        transform.localScale = new Vector3(currentScale, currentScale, currentScale);
        canvasGroup.alpha = currentScale;
        // With tolerance 0.01, a shrink ending at x = 0.008 snaps to exactly 0 and then resets the
        // buttons; growing snaps to 1 once x passes 0.99.
        if (IsApproximately(transform.localScale.x, targetScale, 0.01f))
        {
            transform.localScale = new Vector3(targetScale, targetScale, targetScale);
            canvasGroup.alpha = targetScale;
            isScaling = false;
            if (targetScale == 0f)
            {
                ResetPopup();
            }
        }
    }

    private bool IsApproximately(float a, float b, float tolerance)
    {
        return Mathf.Abs(a - b) < tolerance;
    }

    #endregion

    #region POPUP HELPER

    /// <summary>
    /// Reactivates the button row and all three buttons and drops their listeners, so the next Show
    /// starts with no actions left from an earlier popup.
    /// </summary>
    private void ResetPopup()
    {
        buttons.SetActive(true);
        button1.gameObject.SetActive(true);
        button2.gameObject.SetActive(true);
        button3.gameObject.SetActive(true);
        button1.onClick.RemoveAllListeners();
        button2.onClick.RemoveAllListeners();
        button3.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// buttonparams needs at least as many entries as the type has buttons: one, two or three.
    /// LoadingPopup hides the button row and ignores them.
    /// </summary>
    public void Show(UIPopupType type, string title, string description, params KeyValuePair<string, System.Action>[] buttonparams)
    {
        ResetPopup();

        if (type == UIPopupType.OneButtonPopup)
        {
            this.title.text = title;
            this.description.text = description;
            button1Text.text = buttonparams[0].Key;
            // The lambda captures the array and runs the action's Value only when the button is
            // clicked.
            button1.onClick.AddListener(() => { buttonparams[0].Value.Invoke(); });
            button2.gameObject.SetActive(false);
            button3.gameObject.SetActive(false);
        }
        else if (type == UIPopupType.TwoButtonPopup)
        {
            this.title.text = title;
            this.description.text = description;
            button1Text.text = buttonparams[0].Key;
            button2Text.text = buttonparams[1].Key;

            button1.onClick.AddListener(() => { buttonparams[0].Value.Invoke(); });
            button2.onClick.AddListener(() => { buttonparams[1].Value.Invoke(); });
            button3.gameObject.SetActive(false);
        }
        else if (type == UIPopupType.ThreeButtonPopup)
        {
            this.title.text = title;
            this.description.text = description;
            button1Text.text = buttonparams[0].Key;
            button2Text.text = buttonparams[1].Key;
            button3Text.text = buttonparams[2].Key;

            button1.onClick.AddListener(() => { buttonparams[0].Value.Invoke(); });
            button2.onClick.AddListener(() => { buttonparams[1].Value.Invoke(); });
            button3.onClick.AddListener(() => { buttonparams[2].Value.Invoke(); });
        }
        else if (type == UIPopupType.LoadingPopup)
        {
            this.title.text = title;
            this.description.text = description;
            buttons.SetActive(false);
        }
        // Grows from the current scale, which is 0 after a finished dismissal.
        targetScale = 1f;
        isScaling = true;
        audioSource.Play();
    }

    public void Show(PopupInEffects effect, UIPopupType type, string title, string description, params KeyValuePair<string, System.Action>[] buttonparams)
    {
        ResetPopup();
        // The start offset is the first Canvas found's full size on one axis, e.g. a 1920-wide
        // canvas with Left starts the popup at x = -1920.
        RectTransform Canvasrect = FindObjectOfType<Canvas>().GetComponent<RectTransform>();
        switch (effect)
        {
            case PopupInEffects.Left:
                uiCom.SetStartPos(new Vector3(-Canvasrect.sizeDelta.x, 0, 0));
                Debug.Log(Canvasrect.anchoredPosition.x);
                break;
            case PopupInEffects.Right:
                uiCom.SetStartPos(new Vector3(Canvasrect.sizeDelta.x, 0, 0));
                break;
            case PopupInEffects.Top:
                uiCom.SetStartPos(new Vector3(0, Canvasrect.sizeDelta.y, 0));
                break;
            case PopupInEffects.Bottom:
                uiCom.SetStartPos(new Vector3(0, -Canvasrect.sizeDelta.y, 0));
                break;
            default:
                break;
        }

        if (type == UIPopupType.OneButtonPopup)
        {
            this.title.text = title;
            this.description.text = description;
            button1Text.text = buttonparams[0].Key;
            button1.onClick.AddListener(() => { buttonparams[0].Value.Invoke(); });
            button2.gameObject.SetActive(false);
            button3.gameObject.SetActive(false);
        }
        else if (type == UIPopupType.TwoButtonPopup)
        {
            this.title.text = title;
            this.description.text = description;
            button1Text.text = buttonparams[0].Key;
            button2Text.text = buttonparams[1].Key;

            button1.onClick.AddListener(() => { buttonparams[0].Value.Invoke(); });
            button2.onClick.AddListener(() => { buttonparams[1].Value.Invoke(); });
            button3.gameObject.SetActive(false);
        }
        else if (type == UIPopupType.ThreeButtonPopup)
        {
            this.title.text = title;
            this.description.text = description;
            button1Text.text = buttonparams[0].Key;
            button2Text.text = buttonparams[1].Key;
            button3Text.text = buttonparams[2].Key;

            button1.onClick.AddListener(() => { buttonparams[0].Value.Invoke(); });
            button2.onClick.AddListener(() => { buttonparams[1].Value.Invoke(); });
            button3.onClick.AddListener(() => { buttonparams[2].Value.Invoke(); });
        }
        else if (type == UIPopupType.LoadingPopup)
        {
            this.title.text = title;
            this.description.text = description;
            buttons.SetActive(false);
        }
        GetComponent<UIElementAnimationController>().enabled = true;
        // This overload shows at full size right away and lets the animation controller slide it
        // in, without the scale animation; a dismissal still scaling down is stopped.
        isScaling = false;
        transform.localScale = new Vector3(1, 1, 1);
        canvasGroup.alpha = 1;
        audioSource.Play();
    }

    public void Dismiss()
    {
        // Disabling the slide controller leaves the scale-down to run alone.
        uiCom.enabled = false;
        targetScale = 0f;
        isScaling = true;
    }

    #endregion
}
