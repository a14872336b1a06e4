/*
 * Drives a loading bar in two ways: InitLoading fills it on a timer, while LoadScene starts an
 * async scene load whose progress Update copies into the bar every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class UILoading : MonoBehaviour
{
    [SerializeField]
    Image img_FillBar;
    AsyncOperation asy;
    void Start()
    {

    }
    void Update()
    {
        if (asy != null)
        {
            // Once a load has started, this overwrites the fill each frame, including any value
            // the timed fill set.
            img_FillBar.fillAmount = asy.progress;
        }
    }

    public void InitLoading()
    {
        ResetStats();
        StartCoroutine(FillLoadingBar());
    }

    IEnumerator FillLoadingBar()
    {
        yield return new WaitForSeconds(1f);
        img_FillBar.fillAmount += 0.2f;
        yield return new WaitForSeconds(1.5f);
        img_FillBar.fillAmount += 0.7f;
        yield return new WaitForSeconds(3f);
        // The steps add up to 1.195 at 1, 2.5 and 5.5 seconds; Image clamps fillAmount to 1, so
        // the last step only takes the bar from 0.9 to full.
        img_FillBar.fillAmount += 0.295f;
    }
    void ResetStats()
    {
        img_FillBar.fillAmount = 0;
    }
    public void LoadScene(string name)
    {
        img_FillBar.fillAmount = 0;
        asy = SceneManager.LoadSceneAsync(name);
    }

}
