using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using PixelCrushers;

/// <summary>
/// The Sniperman mission scene, as its scene file would build it.
/// </summary>
public static class MissionScene
{
    public static void Build()
    {
        GameObject manager = Kit.Go("SniperManGameManager");
        GameObject canvas = Kit.Ui("Canvas");
        Kit.Add<Canvas>(canvas);
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
        Transform c = canvas.transform;

        // First-person rig: the player first, the weapons (entry 0 unarmed, then the Arsenal's weaponIndex 1..6), the camera, the on-screen controls at index 8.
        GameObject player = Kit.Go("Player");
        player.tag = "Player";
        Kit.Add<Collider>(player);
        GameObject rig = Kit.Go("FPSWeapons");
        string[] guns = { "Unarmed", "Glock", "Deagle", "AK47", "M4A1", "SVD", "AWM" };
        PlayerWeapons weapons = Kit.Add<PlayerWeapons>(rig, "totalPlayerWeapons", guns.Select((n, i) => Weapon(rig.transform, n, i)).ToList());
        Kit.Add<FPSPlayer>(player, "invulnerable", true, "PlayerWeaponsComponent", weapons);
        GameObject cam = Kit.Go("FPSCamera");
        cam.tag = "MainCamera";
        Kit.Add<Camera>(cam);
        Kit.Add<MotionBlur>(cam).enabled = false;
        List<GameObject> mainFPS = new List<GameObject> { player, rig, cam };
        for (int i = 3; i < 8; i++) mainFPS.Add(Kit.Go("FPSRig" + i));
        GameObject controls = Kit.Ui("PlayerControls", c);
        mainFPS.Add(controls);
        GameObject useButton = Kit.Button(controls.transform, "obj_useButton", "Use").gameObject;
        useButton.SetActive(false);

        // Mission objects.
        EnemySpawnersController[] spawners = { Spawner("Spawner1", "Lookouts"), Spawner("Spawner2", "Guards") };
        GameObject switcher = Kit.Go("Switcher");
        Kit.Add<Collider>(switcher);
        GameObject target = Kit.Go("SwitcherPlayerTarget", switcher.transform);
        target.transform.localPosition = new Vector3(20, 0, 30);
        Kit.Add<Switcher>(switcher, "isObjective", true, "objectiveIndex", 3, "time", 2, "animOffset", 2f, "cameraPos", Kit.Go("SwitcherCameraPos", switcher.transform).transform,
            "thirdPersonPos", Kit.Go("SwitcherThirdPersonPos", switcher.transform).transform, "playerTargetPos", target.transform, "spr_Objective", Kit.Sprite("spr_Switch"), "isSpawnEnemy", true, "spawnerIndex", 1);
        GameObject machine = Kit.Go("SecurityMachine");
        Kit.Add<Collider>(machine);
        Kit.Add<AudioSource>(machine, "clip", Kit.Clip("unlocking")).enabled = false;
        Kit.Add<ObjectiveMachine>(machine, "count", 2, "isObjectivesToComplete", true, "completedObjectIndex", 1, "objectiveIndex", 3, "animOffset", 1f,
            "cameraPos", Kit.Go("MachineCameraPos", machine.transform).transform, "thirdPersonPos", Kit.Go("MachineThirdPersonPos", machine.transform).transform, "spr_Objective", Kit.Sprite("spr_Unlock"));
        GameObject savePoint = Kit.Go("SavePoint1");
        Kit.Add<Collider>(savePoint);
        Kit.Add<GameSavePoint>(savePoint, "pointName", "SavePoint1");
        GameObject enemy = Kit.Go("Enemy1");
        enemy.transform.position = new Vector3(5, 0, 5);
        Kit.Add<AI>(enemy);
        Kit.Add<CharacterDamage>(enemy, "deadReplacement", Engine.Prefab(Kit.Go("Enemy1Dead")).transform);
        Kit.Add<AISaver>(enemy);
        GameObject model = Kit.Go("thirdPersonModel", null, false);
        Kit.Add<Animator>(model, "runtimeAnimatorController", new RuntimeAnimatorController());
        GameObject thirdPersonCam = Kit.Go("thirdPersonCam", null, false);
        Kit.Add<Camera>(thirdPersonCam);
        AudioListener listener = Kit.Add<AudioListener>(Kit.Go("listener"));
        listener.enabled = false;

        // HUD and screens.
        GameObject crossHair = Kit.Ui("obj_crossHair", c, false);
        Kit.Add<Image>(crossHair);
        Image health = Kit.Add<Image>(Kit.Ui("img_HealthBar", c), "type", Image.Type.Filled);
        Image blood = Kit.Add<Image>(Kit.Ui("bloodScreen", c, false), "color", Color.red);
        Text clip = Kit.Text(c, "txt_weaponClipSize"), bullets = Kit.Text(c, "txt_BulletsLeft");
        Button pause = Kit.Button(c, "btn_Pause", "Pause"), objective = Kit.Button(c, "btn_Objectve", "Objectives"), zoom = Kit.Button(c, "btn_Zoom", "Zoom");
        Button save = Hidden(c, "btn_SaveGame", "Save"), switchButton = Hidden(c, "btn_Switch", null), unlock = Hidden(c, "btn_UnlockSecurity", null);
        Kit.Add<UnlockSecurityButton>(unlock.gameObject);
        Slider objectiveBar = Kit.Slider(c, "sldr_ObjectiveBar");
        objectiveBar.gameObject.SetActive(false);

        GameObject scope = Kit.Ui("scrn_scope", c, false);
        Slider sldrZoom = Kit.Slider(scope.transform, "sldr_Zoom", 3);
        Button focus = Kit.Button(scope.transform, "btn_Focus", "Focus");

        GameObject saveScreen = Kit.Ui("scrn_SaveGame", c);
        CanvasGroup saveGroup = Kit.Add<CanvasGroup>(saveScreen);
        Transform savePanel = Kit.Ui("pnl_SaveGame", saveScreen.transform).transform;
        Kit.Slider(savePanel, "sldr_SaveGame");
        Kit.Text(savePanel, "txt_DescriptionSaveGameScreen", " ");
        Kit.Button(savePanel, "btn_OKSaveGameScreen", "OK").interactable = false;

        GameObject objectives = Kit.Ui("scrn_Objectives", c, false);
        Transform objectiveList = Kit.Ui("pnl_Objectives", objectives.transform).transform;
        Button backObjective = Kit.Button(objectives.transform, "btn_BackObjective", "Back");
        GameObject row = Kit.Prefab("itemObjective");
        foreach (string n in new[] { "txt_ObjectiveTitle", "txt_ObjectiveDescription", "txt_ObjectiveStatus" }) Kit.Text(row.transform, n);

        GameObject pauseScreen = Kit.Ui("scrn_Pause", c, false);
        Button resume = Kit.Button(pauseScreen.transform, "btn_Resume", "Resume"), replay = Kit.Button(pauseScreen.transform, "btn_Replay", "Replay"), mainMenu = Kit.Button(pauseScreen.transform, "btn_MainMenu", "Main Menu");
        GameObject gameOver = Kit.Ui("scrn_GameOver", c, false);
        Text gameOverText = Kit.Text(gameOver.transform, "txt_GameOver");
        Button gameOverReplay = Kit.Button(gameOver.transform, "btn_GameOverReplay", "Replay"), gameOverMainMenu = Kit.Button(gameOver.transform, "btn_GameOverMainMenu", "Main Menu");
        GameObject loadingScreen = Kit.Ui("scrn_Loading", c, false);
        UILoading loading = Kit.Add<UILoading>(loadingScreen, "img_FillBar", Kit.Add<Image>(Kit.Ui("img_FillBar", loadingScreen.transform), "type", Image.Type.Filled));

        GameObject map = Kit.Ui("Minimap", c);
        GameObject innerMap = Kit.Ui("InnerMap", map.transform, false), arrow = Kit.Ui("MapArrow", map.transform, false), markers = Kit.Ui("MarkerGroup", map.transform, false);
        Kit.Add<Image>(innerMap);
        Kit.Add<InnerMap>(innerMap);
        innerMap.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 100);
        Kit.Add<Image>(arrow);
        Kit.Add<MapArrow>(arrow);
        Kit.Add<MarkerGroup>(markers);

        GameObject message = Kit.Ui("DynamicMessage", c);
        Kit.Add<AudioSource>(message);
        GameObject messagePanel = Kit.Ui("pnl_Message", message.transform, false);
        Kit.Add<UIElementAnimationController>(messagePanel);
        Kit.Add<DynamicMessageController>(message, "pnl_Message", messagePanel, "txt_Message", Kit.Text(messagePanel.transform, "txt_Message"));

        GameObject fade = Kit.Ui("fade", c);
        Kit.Add<Image>(fade, "color", Color.black);
        Kit.Add<CanvasGroup>(fade);

        SniperManGameManager game = Kit.Add<SniperManGameManager>(manager,
            "scrn_scope", scope, "scrn_SaveGame", saveGroup, "sldr_Zoom", sldrZoom, "btn_SaveGame", save, "btn_Focus", focus, "btn_UnlockSecurity", unlock, "btn_Switch", switchButton,
            "btn_Objectve", objective, "btn_BackObjective", backObjective, "itemObjective", row, "scrn_Objectives", objectives, "scrn_GameOver", gameOver, "pnl_Objectives", objectiveList,
            "sldr_ObjectiveBar", objectiveBar, "img_HealthBar", health, "obj_crossHair", crossHair, "obj_CutScene", Kit.Go("obj_CutScene"), "obj_HeliMission", Kit.Go("obj_HeliMission", null, false),
            "txt_weaponClipSize", clip, "txt_BulletsLeft", bullets, "fade", Kit.Add<FadeInOut>(fade, "useStart", true), "thirdPersonModel", model, "thirdPersonCam", thirdPersonCam,
            "thirdPersonUI", Kit.Ui("thirdPersonUI", c, false), "bloodScreen", blood, "listener", listener, "skyDiverObjects", new[] { Kit.Go("SkyDiver"), Kit.Go("Parachute") },
            "mapObjects", new[] { innerMap, arrow, markers }, "mainFPS", mainFPS, "spawners", spawners,
            "objectives", new List<GameObjective> {
                new GameObjective { index = 1, description = "Land safely on the island.", des_Completed = "Objective 1 completed: you have landed on the island.", spawnEnemy = true, audio = Kit.Clip("objective1") },
                new GameObjective { index = 2, description = "Kill the three lookouts.", des_Completed = "Objective 2 completed: the lookouts are down.", isShowAD = true },
                new GameObjective { index = 3, description = "Break into the security area.", des_Completed = "Objective 3 completed: the security area is open." } },
            "missionMessages", new[] { new Messages { message = "Agent, the island is guarded. Stay low." } },
            "helmets", new[] { Kit.Go("Helmet1", model.transform, false), Kit.Go("Helmet2", model.transform, false) }, "obj_Hairs", Kit.Go("obj_Hairs", model.transform),
            "btn_Replay", replay, "btn_MainMenu", mainMenu, "btn_Pause", pause, "btn_Resume", resume, "scrn_Loading", loading, "scrn_Pause", pauseScreen,
            "obj_useButton", useButton, "txt_GameOver", gameOverText, "waters", new[] { Kit.Go("WaterEffect", null, false) },
            "obj_Interior", Kit.Go("obj_Interior", null, false), "obj_Exterior", Kit.Go("obj_Exterior"), "obj_InnerLap", Kit.Go("obj_InnerLap"));
        zoom.onClick.AddListener(game.ZoomToggle);
        gameOverReplay.onClick.AddListener(game.OnReplay);
        gameOverMainMenu.onClick.AddListener(game.OnMainMenu);
    }

    static WeaponBehavior Weapon(Transform rig, string name, int index)
    {
        GameObject go = Kit.Go(name, rig);
        return Kit.Add<WeaponBehavior>(go, "isAmmo", index > 0, "bulletsPerClip", index < 3 ? 12 : index < 5 ? 30 : 5, "isSniper", index >= 5,
            "weaponMesh", Kit.Go(name + "Mesh", go.transform), "arr_zoomFOV", index >= 5 ? new[] { 40f, 30f, 20f, 10f } : new float[0]);
    }

    static EnemySpawnersController Spawner(string name, string enemies)
    {
        GameObject spawner = Kit.Go(name);
        return Kit.Add<EnemySpawnersController>(spawner, "enemies", new[] { Kit.Go(enemies, spawner.transform, false) });
    }

    static Button Hidden(Transform parent, string name, string label)
    {
        Button button = Kit.Button(parent, name, label);
        button.gameObject.SetActive(false);
        return button;
    }
}
