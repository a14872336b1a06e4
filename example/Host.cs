using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's part for the game: loads the scenes (built in code) and drives frames, clicks,
/// keys, pointer presses and triggers as a player's device would, and the calls that the game's
/// other parts and the FPS kit make.
/// </summary>
public static class Host
{
    public const float FrameSeconds = 0.05f;

    public static void Start(string sceneName)
    {
        Engine.RegisterScene("MainMenu", MenuScenes.BuildMainMenu);
        Engine.RegisterScene("Initial", MenuScenes.BuildInitial);
        Engine.RegisterScene("Sniperman", MissionScene.Build);
        Engine.Load(sceneName);
        Engine.Frame(FrameSeconds);
    }

    public static void Wait(float seconds)
    {
        for (int i = Math.Max(1, (int)Math.Round(seconds / FrameSeconds)); i > 0; i--) Engine.Frame(FrameSeconds);
    }

    public static GameObject Find(string name)
    {
        GameObject[] found = Engine.SceneObjects.Where(g => g.name == name).ToArray();
        return found.FirstOrDefault(g => g.activeInHierarchy) ?? found.FirstOrDefault();
    }

    public static void Click(string name)
    {
        Button button = Engine.SceneObjects.Where(g => g.name == name && g.activeInHierarchy)
            .Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.enabled && b.interactable);
        if (button == null) { Console.WriteLine("no active button " + name); return; }
        button.onClick.Invoke();
        Engine.Frame(FrameSeconds);
    }

    public static void Press(string name, bool down)
    {
        foreach (Component c in Find(name).GetComponents<Component>())
        {
            if (down && c is IPointerDownHandler d) d.OnPointerDown(new PointerEventData());
            if (!down && c is IPointerUpHandler u) u.OnPointerUp(new PointerEventData());
        }
        Engine.Frame(FrameSeconds);
    }

    public static void Key(KeyCode key)
    {
        Engine.PressKey(key);
        Engine.Frame(FrameSeconds);
    }

    /// <summary>The player walks into (or out of) the named trigger.</summary>
    public static void Trigger(string name, bool enter)
    {
        Collider player = Engine.SceneObjects.Where(g => g.tag == "Player").Select(g => g.GetComponent<Collider>()).First(c => c != null);
        Find(name).SendMessage(enter ? "OnTriggerEnter" : "OnTriggerExit", player);
        Engine.Frame(FrameSeconds);
    }

    /// <summary>The game's other parts call SniperManGameManager: each parameter takes the next word (bool, int, float), a string the rest of the words, anything else null.</summary>
    public static void Call(string method, string[] words)
    {
        MethodInfo info = typeof(SniperManGameManager).GetMethod(method);
        ParameterInfo[] parameters = info.GetParameters();
        object[] args = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            if (type == typeof(string)) args[i] = string.Join(" ", words.Skip(i));
            else if (type.IsPrimitive) args[i] = Convert.ChangeType(words[i], type, CultureInfo.InvariantCulture);
        }
        info.Invoke(Singleton<SniperManGameManager>.Instance, args);
        Engine.Frame(FrameSeconds);
    }

    /// <summary>An enemy's shot: the player loses hit points.</summary>
    public static void Hit(float points)
    {
        Engine.SceneObjects.Select(g => g.GetComponent<FPSPlayer>()).First(p => p != null).hitPoints -= points;
        Engine.Frame(FrameSeconds);
    }

    /// <summary>The kit destroys an AI that dies.</summary>
    public static void Kill(string name)
    {
        UnityEngine.Object.Destroy(Find(name));
        Engine.Frame(FrameSeconds);
    }

    public static void Slide(string name, float value)
    {
        Find(name).GetComponent<Slider>().value = value;
        Engine.Frame(FrameSeconds);
    }

    /// <summary>The screen as a viewer sees it: texts, sliders and filled images that are shown.</summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject root in Engine.SceneObjects.Where(g => g.transform.parent == null)) Show(root, screen);
        return screen.ToString();
    }

    static void Show(GameObject go, StringBuilder screen)
    {
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        if (!go.activeSelf || go.transform.localScale.x == 0 || (group != null && group.alpha == 0)) return;
        Text text = go.GetComponent<Text>();
        Slider slider = go.GetComponent<Slider>();
        Image image = go.GetComponent<Image>();
        if (text != null && text.enabled) screen.AppendLine((go.name == "Text" ? go.transform.parent.name : go.name) + ": " + text.text);
        if (slider != null) screen.AppendLine(go.name + " = " + slider.value + " / " + slider.maxValue);
        if (image != null && image.enabled && image.type == Image.Type.Filled) screen.AppendLine(go.name + " fill " + image.fillAmount);
        foreach (Transform child in go.transform) Show(child.gameObject, screen);
    }
}
