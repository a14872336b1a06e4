/*
 * Gives marker code access to this group's RectTransform, which is fetched lazily on first access
 * and then cached for later calls.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
[AddComponentMenu("MiniMap/Marker Group")]
[RequireComponent(typeof(RectTransform))]
public class MarkerGroup : MonoBehaviour
{

    RectTransform _rectTransform;
    /// <summary>
    /// 获取标记组的RectTransform
    /// </summary>
    public RectTransform MarkerGroupRect
    {
        get
        {
            if (!_rectTransform)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
    }
}
