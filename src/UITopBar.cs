/*
 * Shows the stored cash and gold values in the two Texts when the bar starts or when Init is
 * called again. UpdateValue starts a coroutine that counts any Text from one number to another
 * over half a second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Top bar with the stored cash and gold; UpdateValue counts a number up in a Text.
/// </summary>
public class UITopBar : MonoBehaviour
{
    [SerializeField] Text txt_Cash, txt_Gold;
    float timeToCount = 0.5f;

    public void Init()
    {
        txt_Cash.text = GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameCashKey).ToString();
        txt_Gold.text = GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameGoldKey).ToString();
    }

    void Start()
    {
        Init();
    }

    public void UpdateValue(int from, int to, Text text)
    {
        StartCoroutine(CountUp(from, to, text));
    }

    IEnumerator CountUp(int from, int to, Text text)
    {
        // Each frame shows the rounded interpolation. For example, counting 100 to 200 shows 150
        // when t is 0.25. The loop can end short of the target, so the line after it writes the
        // exact end value.
        for (float t = 0; t < timeToCount; t += Time.deltaTime)
        {
            text.text = Mathf.RoundToInt(Mathf.Lerp(from, to, t / timeToCount)).ToString();
            yield return null;
        }
        text.text = to.ToString();
    }
}
