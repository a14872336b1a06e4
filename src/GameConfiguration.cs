/*
 * Each helper passes straight through to PlayerPrefs, so a key that was never set reads as 0 or as
 * an empty string. Other scripts store flags under raw names as well: a weapon's name or a save
 * point's name set to 1 marks the weapon owned or the save point done.
 */
using UnityEngine;

/// <summary>
/// Stored game keys over PlayerPrefs, and the menu's click sound.
/// </summary>
public static class GameConfiguration
{
    public const string gameCashKey = "GameCash";
    public const string gameGoldKey = "GameGold";
    /// <summary>
    /// Holds the chosen weapon's weaponIndex, and WeaponItem labels the tile whose index matches as
    /// Selected.
    /// </summary>
    public const string gameSelectedWeapon = "SelectedWeapon";
    public const string gameSelectedHelmet = "SelectedHelmet";
    public const string gameStartCutSceneKey = "StartCutScene";
    public const string gameTypeKey = "GameType";
    public const string heliMission = "HeliMission";

    public static int GetIntegerGameKeyValue(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static void SetIntegerGameKeyValue(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    /// <summary>
    /// Reads, adds and writes back, so a stored 100 with an amount of -40 becomes 60.
    /// </summary>
    public static void SetVariableIntegerGameKeyValue(string key, int amount)
    {
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + amount);
    }

    public static string GetStringGameKeyValue(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static void SetStringGameKeyValue(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// GameObject.Find only sees active objects, so an active ButtonSound with an AudioSource must
    /// exist.
    /// </summary>
    public static void PlayButtonSound()
    {
        GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
    }
}
