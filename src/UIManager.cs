/*
 * Singleton that owns menu navigation: Init indexes each child UIScreen by its screenID, picks up
 * the popup and fade, and records whichever screen starts visible. GoToScreen hides the current
 * screen, pushes its id onto a history stack and shows the target only once the hide finishes;
 * GoBack pops that stack. ShowScreen also toggles the top panel, the profile panel and the
 * character preview camera by screen type. The popup methods pair each show or dismiss with a
 * backdrop fade.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIManager : Singleton<UIManager>
{
    #region VARIABLES

    /// <summary>
    /// Every enum value gets a key, null until a child screen claims it, so lookups by any
    /// UIScreenType find an entry.
    /// </summary>
    Dictionary<UIScreenType, UIScreen> screenRefs;
    [SerializeField] UIPopup popup;
    UIScreen activeScreen;
    Stack<UIScreenType> historyStack;
    [HideInInspector] public FadeInOut fade;
    [SerializeField] GameObject characterCam, pnl_Top;
    [SerializeField] GameObject[] weapons, helmets;
    [SerializeField] GameObject hairs;
    bool pnlStatus;
    [SerializeField] GameObject pnl_UserProfile;

    #endregion

    #region PUBLIC METHODS

    public override void Awake()
    {
        Init();
    }

    /// <summary>
    /// index must lie within weapons; all are disabled first so exactly that one stays active.
    /// </summary>
    public void SetCharacterGun(int index)
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].SetActive(false);
        }

        weapons[index].SetActive(true);
    }

    /// <summary>
    /// val true shows hair with no helmet and ignores index; false hides hair and shows
    /// helmets[index].
    /// </summary>
    public void SetCharacterHelmet(int index, bool val)
    {
        for (int i = 0; i < helmets.Length; i++)
        {
            helmets[i].SetActive(false);
        }

        if (val)
        {
            hairs.SetActive(true);
        }
        else
        {
            hairs.SetActive(false);
            helmets[index].SetActive(true);
        }
    }

    public void SetCharacterCam(bool val)
    {
        characterCam.SetActive(val);
    }

    private void Update()
    {
      
    }

    #endregion

    #region SCREEN CONTROLLER

    void Init()
    {
        // Initialization All Things
        historyStack = new Stack<UIScreenType>();
        screenRefs = new Dictionary<UIScreenType, UIScreen>();

        // Find All UI Screen and also Look for any Popup Gameobject
        foreach (UIScreenType e in UIScreenType.GetValues(typeof(UIScreenType)))
        {
            screenRefs.Add(e, null);
        }
        // With one child or none, nothing is indexed and activeScreen and fade stay unset.
        if (transform.childCount <= 1) return;
        foreach (Transform tr in transform)
        {
            if (tr.GetComponent<UIScreen>() != null)
            {
                screenRefs[tr.GetComponent<UIScreen>().screenID] = tr.GetComponent<UIScreen>();
            }
            else if (popup == null && tr.GetComponent<UIPopup>() != null)
            {
                popup = tr.GetComponent<UIPopup>();
            }
        }
        // Find All UI Scrren and also Active UI Screen
        activeScreen = screenRefs.Where((n) => n.Value != null && n.Value.isVisible).Select((n2) => n2.Value).FirstOrDefault();
        fade = FindObjectOfType<FadeInOut>();
    }

    public void GoToScreen(UIScreenType type)
    {
        if (activeScreen != null)
        {
            // An empty stack always takes the current id; otherwise it is skipped when the target
            // equals the current screen, so repeated visits add no duplicate.
            if (historyStack.Count != 0)
            {
                if (!activeScreen.screenID.Equals(type))
                    historyStack.Push(activeScreen.screenID);
            }
            else
            {
                historyStack.Push(activeScreen.screenID);
            }
            activeScreen.Hide(() => { ShowScreen(type); });
        }
        else
        {
            ShowScreen(type);
        }
    }

    void Delay()
    {
        pnl_Top.SetActive(pnlStatus);
    }

    /// <summary>
    /// Does nothing when the history is empty; the popped screen is not pushed again, so repeated
    /// calls walk back one step each.
    /// </summary>
    public void GoBack()
    {
        GameConfiguration.PlayButtonSound();
        if (historyStack.Count != 0)
        {
            activeScreen.Hide(() => { ShowScreen(historyStack.Pop()); });
        }
    }

    public void ShowScreen(UIScreenType type)
    {
        if (screenRefs[type] != null)
        {
            screenRefs[type].Show(null);
            activeScreen = screenRefs[type];
        }
        else
        {
            Debug.Log(type.ToString() + " screen is missing from the UI Root");
        }

        // The top panel appears 0.25 seconds later for Store, Arsenal and Customization but hides
        // at once for any other screen; pnlStatus carries the value to Delay.
        if (type.Equals(UIScreenType.Store) || type.Equals(UIScreenType.Arsenal) || type.Equals(UIScreenType.Customization))
        {
            if (!pnl_Top.activeInHierarchy)
            {
                pnlStatus = true;
                Invoke("Delay", 0.25f);
            }
        }
        else
        {
            pnlStatus = false;
            if (pnl_Top.activeInHierarchy)
            {
                pnl_Top.SetActive(pnlStatus); 
            }
        }

        // Checked after activeScreen is updated; when the target screen is missing it reflects the
        // previous screen.
        if (GetActiveScreenType().Equals(UIScreenType.UserProfile))
        {
            pnl_UserProfile.SetActive(false);
        }
        else
        {
            pnl_UserProfile.SetActive(true);
        }

        if (type.Equals(UIScreenType.Arsenal)|| type.Equals(UIScreenType.Customization))
        {
            SetCharacterCam(true);
        }
        else
        {
            SetCharacterCam(false);
        }
    }

    public void HideScreen(UIScreenType type)
    {
        if (screenRefs[type] != null)
        {
            screenRefs[type].Hide(null);
            activeScreen = null;
        }
    }

    #endregion

    #region POPUP CONTROLLER

    public void ShowPopup(UIPopupType type, string title, string description, params KeyValuePair<string, System.Action>[] buttonparams)
    {
        // Both overloads fade the backdrop in over 0.15 seconds as the popup shows.
        fade.SetAlpha(1, 0.15f); popup.Show(type, title, description, buttonparams);
    }

    public void ShowPopup(PopupInEffects effect, UIPopupType type, string title, string description, params KeyValuePair<string, System.Action>[] buttonparams)
    {
        fade.SetAlpha(1, 0.15f); popup.Show(effect, type, title, description, buttonparams);
    }

    public void DismissPopup()
    {
        fade.SetAlpha(0, 0.15f); popup.Dismiss();
    }

    #endregion

    #region MAIN UI HELPER

    public UIScreenType GetActiveScreenType()
    {
        return activeScreen.screenID;
    }

    #endregion
}
