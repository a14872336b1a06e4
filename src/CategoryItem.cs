using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An Arsenal category tab; a click raises onCategory with the tab.
/// </summary>
public class CategoryItem : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    [SerializeField] Image img_Background;
    [SerializeField] Text txt_Category;
    [SerializeField] Button btn_Category;
    public event System.Action<CategoryItem> onCategory;

    void Awake()
    {
        btn_Category.onClick.AddListener(() => { onCategory(this); });
    }

    public void InitCategory(Sprite background, string name)
    {
        gameObject.name = "btn_" + name;
        img_Background.sprite = background;
        txt_Category.text = name;
    }

    public string GetCategory()
    {
        return txt_Category.text;
    }
}
