// Stand-in for the Realistic FPS Prefab kit: the player, its weapons, AIs and their registries,
// reduced to the members the game's scripts use.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100;
    public bool invulnerable;
    public PlayerWeapons PlayerWeaponsComponent;

    public IEnumerator ActivateBulletTime(float scale)
    {
        Time.timeScale = scale;
        yield break;
    }
}

public class PlayerWeapons : MonoBehaviour
{
    /// <summary>Entry 0 is the unarmed slot; entries 1..n are the weapons.</summary>
    public List<WeaponBehavior> totalPlayerWeapons = new List<WeaponBehavior>();

    public IEnumerator SelectWeapon(int index)
    {
        for (int i = 0; i < totalPlayerWeapons.Count; i++) totalPlayerWeapons[i].gameObject.SetActive(i == index);
        Singleton<SniperManGameManager>.Instance.SetCurrentWeapon(totalPlayerWeapons[index]);
        yield break;
    }
}

public class WeaponBehavior : MonoBehaviour
{
    public bool isAmmo = true;
    public int bulletsPerClip;
    public int bulletsLeft;
    public bool isSniper;
    public GameObject weaponMesh;
    public float zoomFOV;
    public float[] arr_zoomFOV = new float[0];

    /// <summary>A full clip and the widest zoom.</summary>
    public void InitWeaponStats()
    {
        bulletsLeft = bulletsPerClip;
        if (arr_zoomFOV.Length > 0) zoomFOV = arr_zoomFOV[0];
    }
}

public class AI : MonoBehaviour
{
    public bool spawned;
    public NPCSpawner NPCSpawnerComponent;
}

public class NPCSpawner : MonoBehaviour
{
    public List<AI> spawnedNPCs = new List<AI>();
    public void UnregisterSpawnedNPC(AI ai) { spawnedNPCs.Remove(ai); }
}

public class NPCRegistry : MonoBehaviour
{
    public List<AI> Npcs = new List<AI>();
    public void UnregisterNPC(AI ai) { Npcs.Remove(ai); }
}

public class CharacterDamage : MonoBehaviour
{
    public Transform deadReplacement;
}
