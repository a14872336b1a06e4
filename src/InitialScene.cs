/*
 * Steps a UI Image's fill amount upward on a timer once the scene starts, acting as a staged
 * loading bar that stops at 0.98.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InitialScene : MonoBehaviour
{
    [SerializeField]    
    private Image loader;

    void Start()
    {
        StartCoroutine(Loading());
    }

    /// <summary>
    /// Runs for about 4.5 seconds of scaled time, setting fill to 0.25, 0.50, 0.65 and then 0.98.
    /// </summary>
    IEnumerator Loading()
    {
        yield return new WaitForSeconds(1);
        loader.fillAmount = 0.25f;
        yield return new WaitForSeconds(1);
        loader.fillAmount = 0.50f;
        yield return new WaitForSeconds(1);
        loader.fillAmount = 0.65f;
        yield return new WaitForSeconds(1.5f);
        loader.fillAmount = 0.98f;
    }
}
