// Stand-in for the Pixel Crushers save system: savers keyed by their object's name, saved games
// (the scene's name and every saver's data, in JSON) kept in PlayerPrefs slots.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PixelCrushers
{
    public class Saver : MonoBehaviour
    {
        public virtual string key { get { return gameObject.name; } }
        public virtual string RecordData() { return string.Empty; }
        public virtual void ApplyData(string s) { }
        public virtual void OnBeforeSceneChange() { }
        public virtual void OnDestroy() { }

        void Start() { SaveSystem.ApplyLoadedData(this); }
    }

    public static class SaveSystem
    {
        class SavedGame
        {
            public string sceneName;
            public Dictionary<string, string> data;
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        static Dictionary<string, string> data = new Dictionary<string, string>();
        static Dictionary<string, string> loading, loaded;

        static SaveSystem()
        {
            SceneManager.sceneLoaded += (scene, mode) => { loaded = loading; loading = null; };
        }

        static string SlotKey(int slot) { return "SaveSystem.Slot" + slot; }

        public static bool HasSavedGameInSlot(int slot) { return PlayerPrefs.HasKey(SlotKey(slot)); }
        public static void DeleteSavedGameInSlot(int slot) { PlayerPrefs.DeleteKey(SlotKey(slot)); }

        public static void SaveToSlot(int slot)
        {
            foreach (Saver saver in Object.FindObjectsOfType<Saver>()) data[saver.key] = saver.RecordData();
            PlayerPrefs.SetString(SlotKey(slot), Serialize(new SavedGame { sceneName = SceneManager.GetActiveScene().name, data = data }));
        }

        /// <summary>Loads the slot's scene; each saver gets its data when it starts.</summary>
        public static void LoadFromSlot(int slot)
        {
            SavedGame game = JsonSerializer.Deserialize<SavedGame>(PlayerPrefs.GetString(SlotKey(slot)), options);
            foreach (Saver saver in Object.FindObjectsOfType<Saver>()) saver.OnBeforeSceneChange();
            data = loading = game.data;
            SceneManager.LoadScene(game.sceneName);
        }

        /// <summary>Keeps data that outlives its saver, such as an AI destroyed in play.</summary>
        public static void UpdateSaveData(Saver saver, string s) { data[saver.key] = s; }

        internal static void ApplyLoadedData(Saver saver)
        {
            if (loaded != null && loaded.TryGetValue(saver.key, out string s)) saver.ApplyData(s);
        }

        public static string Serialize(object o) { return JsonSerializer.Serialize(o, o.GetType(), options); }
        /// <summary>
        /// This stub ignores existingData and always returns a new object. Pixel Crushers' JSON
        /// serializer instead overwrites a non-null existingData in place and returns it.
        /// </summary>
        public static T Deserialize<T>(string s, T existingData = default(T)) { return JsonSerializer.Deserialize<T>(s, options); }
    }
}
