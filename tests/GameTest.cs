using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from cleared PlayerPrefs, normal time and an unpaid store, and reads what the
/// game printed.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        IntegrationManager.Instance.storePaid = false;
        IntegrationManager.Instance.rewardedVideoReady = false;
        System.Console.SetOut(output);
    }

    protected static void Load(string scene) { Host.Start(scene); }

    /// <summary>The main menu after its first launch, on the Main screen.</summary>
    protected static void LoadMenu()
    {
        PlayerPrefs.SetInt("FirstTimeDailyBonus", 1);
        Load("MainMenu");
    }

    protected static T Get<T>(string name) { return Host.Find(name).GetComponent<T>(); }
    protected static string TextOf(string name) { return Get<Text>(name).text; }
    protected static bool Shown(string name) { return Host.Find(name).activeInHierarchy; }
    protected static int Key(string key) { return PlayerPrefs.GetInt(key); }
    protected static int Cash { get { return Key(GameConfiguration.gameCashKey); } }
    protected static int Gold { get { return Key(GameConfiguration.gameGoldKey); } }
    protected static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
}
