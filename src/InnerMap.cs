/*
 * Shows the minimap's inner map as a UI Image. getMapRadius measures the map's RectTransform,
 * which is fetched lazily and then cached, and returns the smaller of its half-width and
 * half-height.
 */
using UnityEngine;
using UnityEngine.UI;
[AddComponentMenu("MiniMap/Inner map")]
[RequireComponent(typeof(Image))]
public class InnerMap : MonoBehaviour
{
    RectTransform _innerMapRect;
    /// <summary>
    /// 获取内置地图RectTransform
    /// </summary>
    public RectTransform InnerMapRect
    {
        get
        {
            if (!_innerMapRect)
            {
                _innerMapRect = GetComponent<RectTransform>();
            }
            return _innerMapRect;
        }
    }

    /// <summary>
    /// Local corner 0 is the bottom-left corner measured from the pivot. With a centred pivot on a
    /// 200x100 rect it is (-100,-50), so the result is 50.
    /// </summary>
    public float getMapRadius()
    {
        Vector3[] cornerDatas = new Vector3[4];
        InnerMapRect.GetLocalCorners(cornerDatas);
        float result;
        if (Mathf.Abs(cornerDatas[0].x) < Mathf.Abs(cornerDatas[0].y))
        {
            result = (Mathf.Abs(cornerDatas[0].x));
        }
        else
        {
            result = (Mathf.Abs(cornerDatas[0].y));
        }
        return result;
    }
}
