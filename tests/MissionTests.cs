/*
 * Drives the Sniperman mission scene through the test host and checks what the player sees and
 * what gets stored. Each test loads the scene, then clicks, presses, triggers or waits by object
 * name. It then reads which objects are shown, their text, PlayerPrefs keys and the event log
 * captured in output. Statuses turns the objective rows into one letter each, so "CII" means
 * completed, incomplete, incomplete. Replay sets the cut-scene key before loading so the
 * helicopter intro is skipped, while tests that need the intro call Load directly. PlayerPrefs
 * written before a Load are what the scene reads as it starts, so those writes must come first.
 */
using System.Linq;
using System.Text.RegularExpressions;
using PixelCrushers;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static GameConfiguration;

// The mission, the AI saver, the minimap parts, the loaders and the rules they rest on.
public class MissionTests : GameTest
{
    /// <summary>
    /// Looked up through the singleton on every access instead of cached, because each Load builds
    /// a new manager; the pause test relies on this with Assert.NotSame.
    /// </summary>
    static SniperManGameManager Game { get { return Singleton<SniperManGameManager>.Instance; } }
    /// <summary>
    /// Message text expected once objective 1 completes, shared by the landing test and the
    /// CompleteObjective test.
    /// </summary>
    const string Landed = "Objective 1 completed: you have landed on the island.";
    /// <summary>
    /// Found by name on each access, so it follows whichever scene was loaded last.
    /// </summary>
    static FPSPlayer Player { get { return Get<FPSPlayer>("Player"); } }

    // The mission after its intro was played (cut-scene key 1).
    static void Replay()
    {
        // Must be written before Load, since the scene reads the key while starting; 1 is also the
        // value PlayerLand(true) stores, as the first test shows.
        PlayerPrefs.SetInt(gameStartCutSceneKey, 1);
        Load("Sniperman");
    }

    // Opens the objectives screen and reads each row's status initial, e.g. "CII".
    static string Statuses()
    {
        // The click reopens the screen each time, so calling Statuses twice in a row is fine.
        Host.Click("btn_Objectve");
        // Each child of the panel is one row, and child 2 of a row is its status text. Taking its
        // first character turns "COMPLETED." into C and "INCOMPLETE." into I. An empty status text
        // would throw here.
        return string.Concat(Host.Find("pnl_Objectives").transform.Cast<Transform>().Select(r => r.GetChild(2).GetComponent<Text>().text[0]));
    }

    [Fact]
    public void NewGameStartsTheHeliMissionAndLandingSwitchesToFirstPerson()
    {
        Load("Sniperman");
        Host.Wait(1);
        Assert.True(Shown("obj_HeliMission"));
        Assert.False(Shown("Player") || Shown("PlayerControls"));
        // PlayerLand(true) stores the cut-scene key at once. The switch to first person is only
        // checked after 2.55 s, and the landed message after a further 3 s.
        Game.PlayerLand(true);
        Assert.Equal(1, Key(gameStartCutSceneKey));
        Host.Wait(2.55f);
        Assert.True(Shown("Player") && Shown("obj_crossHair") && Shown("InnerMap"));
        Assert.False(Shown("obj_HeliMission"));
        Assert.Equal(1, Key(heliMission));
        Host.Wait(3);
        Assert.Equal(Landed, TextOf("txt_Message"));
        Assert.Equal("CII", Statuses());
        // A fresh load followed by a failed landing goes straight to the game-over screen and logs
        // GAME_OVER with 0.
        Load("Sniperman");
        Game.PlayerLand(false);
        Assert.True(Shown("scrn_GameOver"));
        Assert.Contains("GameEvent: GAME_OVER 0", output.ToString());
    }

    [Fact]
    public void ReplayStartsInFirstPersonAndCompletesObjectiveOneAfterASecond()
    {
        Replay();
        Assert.True(Shown("Player") && Shown("obj_crossHair"));
        // Objective 1 starts incomplete and turns complete about a second after the load.
        Assert.Equal("III", Statuses());
        Host.Wait(1);
        Assert.Equal("CII", Statuses());
        Assert.False(Player.invulnerable || Shown("obj_HeliMission"));
    }

    [Fact]
    public void LoadGameRestoresObjectivesInteriorAndSavers()
    {
        Load("Sniperman");
        // Enemy1 is moved and turned before saving, so the restored transform can be told apart
        // from the scene's default one.
        Host.Find("Enemy1").transform.SetPositionAndRotation(new Vector3(7, 0, 9), Quaternion.Euler(0, 45, 0));
        SaveSystem.SaveToSlot(1);
        // With game type LoadGame and objective2 = 1, LoadGame marks objective 2 complete, giving
        // "ICI"; objective 1 stays incomplete here.
        PlayerPrefs.SetString(gameTypeKey, "LoadGame");
        PlayerPrefs.SetInt("objective2", 1);
        Game.LoadGame();
        Host.Wait(1.2f);
        Transform enemy = Host.Find("Enemy1").transform;
        Assert.Equal(new Vector3(7, 0, 9), enemy.position);
        Assert.Equal(Quaternion.Euler(0, 45, 0), enemy.rotation);
        Assert.True(Shown("obj_Interior") && Shown("Player"));
        Assert.Equal("ICI", Statuses());
    }

    [Fact]
    public void ObjectivesScreenListsEachObjectiveWithItsStatus()
    {
        Replay();
        Host.Wait(1);
        Host.Click("btn_Objectve");
        Transform rows = Host.Find("pnl_Objectives").transform;
        // Row r is objective r+1, and its columns are title, description and status.
        Assert.Equal(3, rows.childCount);
        System.Func<int, int, Text> cell = (r, c) => rows.GetChild(r).GetChild(c).GetComponent<Text>();
        Assert.Equal(("Objective : 2", "Kill the three lookouts."), (cell(1, 0).text, cell(1, 1).text));
        // Status colour is blue for completed and red for incomplete.
        Assert.Equal(("COMPLETED.", Color.blue, "INCOMPLETE.", Color.red), (cell(0, 2).text, cell(0, 2).color, cell(1, 2).text, cell(1, 2).color));
        Host.Click("btn_BackObjective");
        Assert.False(Shown("scrn_Objectives"));
    }

    [Fact]
    public void SavePointSavesTheGame()
    {
        Replay();
        Host.Wait(1);
        // Entering the save point's trigger is what makes btn_SaveGame available.
        Host.Trigger("SavePoint1", true);
        Host.Click("btn_SaveGame");
        // The save screen appears at once with alpha 1 and a progress text. After 1.5 s the slider
        // is full and the text reports success.
        Assert.Equal("Saving game progress ... ", TextOf("txt_DescriptionSaveGameScreen"));
        Assert.Equal(1, Get<CanvasGroup>("scrn_SaveGame").alpha);
        Host.Wait(1.5f);
        Assert.Equal(1, Get<Slider>("sldr_SaveGame").value);
        Assert.Equal("Your game progress is saved successfully.", TextOf("txt_DescriptionSaveGameScreen"));
        // Saving stores the save point's key and objective1 as 1, but objective2 is absent rather
        // than 0, because only completed objectives are written.
        Assert.Equal((1, 1, false), (Key("SavePoint1"), Key("objective1"), PlayerPrefs.HasKey("objective2")));
        Assert.True(SaveSystem.HasSavedGameInSlot(1));
        // A used save point and its button are hidden afterward.
        Assert.False(Shown("SavePoint1") || Shown("btn_SaveGame"));
        Host.Click("btn_OKSaveGameScreen");
        Assert.Equal(0, Get<CanvasGroup>("scrn_SaveGame").alpha);
    }

    [Fact]
    public void ZoomTogglesTheScopeForSnipersAndFocusGivesBulletTime()
    {
        // With weapon 1, Zoom opens no scope. With weapon 5, Zoom opens the scope and hides the
        // weapon mesh and the controls.
        PlayerPrefs.SetInt(gameSelectedWeapon, 1);
        Replay();
        Host.Click("btn_Zoom");
        Assert.False(Shown("scrn_scope"));
        PlayerPrefs.SetInt(gameSelectedWeapon, 5);
        Replay();
        Host.Click("btn_Zoom");
        Assert.True(Shown("scrn_scope"));
        Assert.False(Shown("SVDMesh") || Shown("PlayerControls"));
        Host.Click("btn_Focus");
        // Focus slows time to 0.9 and enables motion blur on the FPS camera; a second Zoom then
        // restores the mesh and controls.
        Assert.Equal(0.9f, Time.timeScale);
        Assert.True(Get<MotionBlur>("FPSCamera").enabled);
        Host.Click("btn_Zoom");
        Assert.True(Shown("SVDMesh") && Shown("PlayerControls") && !Shown("scrn_scope"));
    }

    [Fact]
    public void HudShowsAmmoAndHealth()
    {
        PlayerPrefs.SetInt(gameSelectedWeapon, 3);
        Replay();
        // Ammo and health are set directly, and the 0.05 s wait lets the HUD refresh.
        Get<WeaponBehavior>("AK47").bulletsLeft = 17;
        Player.hitPoints = 45;
        Host.Wait(0.05f);
        // The clip size is shown with a leading slash and the bullet count with a leading space.
        // 45 hit points give a health fill of 0.45.
        Assert.Equal(("/ 30", " 17"), (TextOf("txt_weaponClipSize"), TextOf("txt_BulletsLeft")));
        Assert.Equal(0.45f, Get<Image>("img_HealthBar").fillAmount, 3);
        // StartCoroutine needs a MonoBehaviour, so the game manager hosts the weapon switch.
        // Switching to weapon 0 hides both ammo texts.
        Game.StartCoroutine(Get<PlayerWeapons>("FPSWeapons").SelectWeapon(0));
        Host.Wait(0.05f);
        Assert.False(Shown("txt_weaponClipSize") || Shown("txt_BulletsLeft"));
    }

    // Pause, Resume and Replay (Main Menu is in the loading test).
    [Fact]
    public void PauseStopsTimeAndReplayReloadsTheMission()
    {
        Replay();
        Host.Click("btn_Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("scrn_Pause") && !Shown("obj_crossHair"));
        Host.Click("btn_Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(!Shown("scrn_Pause") && Shown("obj_crossHair"));
        Host.Click("btn_Pause");
        // The current manager is kept so the test can check that Replay builds a new one.
        SniperManGameManager first = Game;
        Host.Click("btn_Replay");
        // The loading screen shows at once. 0.05 s later the scene has reloaded and time is back
        // at 1, even though it was paused.
        Assert.True(Shown("scrn_Loading"));
        Host.Wait(0.05f);
        Assert.Equal(("Sniperman", 1f), (Scene, Time.timeScale));
        Assert.NotSame(first, Game);
        Assert.Contains("GameEvent: REPLAYED 0", output.ToString());
    }

    [Fact]
    public void SwitcherPlaysTheThirdPersonViewThenMovesThePlayer()
    {
        Replay();
        Host.Trigger("Switcher", true);
        Assert.Equal("spr_Switch", Get<Button>("btn_Switch").image.sprite.name);
        Host.Click("btn_Switch");
        Assert.False(Shown("btn_Switch"));
        // After 1.1 s the third-person model and camera play with animator State 2 and the guards
        // hidden. 2 s later the player stands at (20, 0, 30) with the guards shown, and objective
        // 3 completes a second after that.
        Host.Wait(1.1f);
        Assert.True(Shown("thirdPersonModel") && Shown("thirdPersonCam"));
        Assert.Equal(2, Get<Animator>("thirdPersonModel").GetFloat("State"));
        Assert.False(Shown("Guards"));
        Host.Wait(2);
        Assert.False(Shown("thirdPersonModel") || Shown("thirdPersonCam"));
        Assert.True(Shown("Guards"));
        Assert.Equal(new Vector3(20, 0, 30), Player.transform.position);
        Host.Wait(1);
        Assert.Equal("CIC", Statuses());
    }

    [Fact]
    public void LeavingTheSwitcherDuringItsFadeStillFinishesTheSwitch()
    {
        Replay();
        Host.Trigger("Switcher", true);
        Host.Click("btn_Switch");
        // Leaving the trigger straight after the click does not cancel the switch that has already
        // started.
        Host.Trigger("Switcher", false);
        Host.Wait(1.1f);
        Assert.Equal(2, Get<Animator>("thirdPersonModel").GetFloat("State"));
        Host.Wait(3);
        Assert.False(Shown("thirdPersonModel") || Shown("thirdPersonCam"));
        Assert.Equal(new Vector3(20, 0, 30), Player.transform.position);
        Assert.Equal("CIC", Statuses());
    }

    [Fact]
    public void HoldingUnlockFillsTheBarAndUnlocksTheMachine()
    {
        Replay();
        Host.Wait(1);
        Host.Trigger("SecurityMachine", true);
        Assert.Equal("spr_Unlock", Get<Button>("btn_UnlockSecurity").image.sprite.name);
        // Holding the button swaps the player for the third-person model, shows the progress bar
        // and enables the machine's audio. When the bar completes, all of this is undone.
        Host.Press("btn_UnlockSecurity", true);
        Assert.True(Shown("thirdPersonModel") && Shown("sldr_ObjectiveBar") && !Shown("Player"));
        Assert.True(Get<AudioSource>("SecurityMachine").enabled);
        Host.Wait(1);
        // A range is checked rather than one value, to allow for frame steps around the one-second
        // mark.
        Assert.InRange(Get<Slider>("sldr_ObjectiveBar").value, 0.9f, 1.2f);
        Host.Wait(1);
        Assert.False(Shown("btn_UnlockSecurity") || Shown("sldr_ObjectiveBar") || Shown("thirdPersonModel") || Get<AudioSource>("SecurityMachine").enabled);
        Assert.True(Shown("Player"));
        Assert.Equal("CIC", Statuses());
    }

    [Fact]
    public void MissionCallsCompleteLookoutsToggleWaterAndTypeMessages()
    {
        Load("Sniperman");
        // Two lookout kills leave objective 2 open; after four it is complete. FREE_TPS is logged
        // exactly once across the four calls.
        Game.OnLookOutEnemyKilled();
        Game.OnLookOutEnemyKilled();
        Assert.Equal("III", Statuses());
        Game.OnLookOutEnemyKilled();
        Game.OnLookOutEnemyKilled();
        Assert.Equal("ICI", Statuses());
        Assert.Single(Regex.Matches(output.ToString(), "GameEvent: FREE_TPS 0"));
        Game.PlayerUnderWater(true);
        Assert.True(Shown("WaterEffect"));
        Game.PlayerUnderWater(false);
        Assert.False(Shown("WaterEffect"));
        // A null second argument is accepted. The text is typed in within a second, and the panel
        // is hidden by 6 s.
        Game.ShowDynamicMessage("Hold position.", null);
        Host.Wait(1);
        Assert.Equal("Hold position.", TextOf("txt_Message"));
        Host.Wait(5);
        Assert.False(Shown("pnl_Message"));
    }

    [Fact]
    public void LoadoutSelectsTheStoredWeaponAndHelmet()
    {
        // Weapon 6 shows AWM instead of Glock, with clip text "/ 5", and every weapon starts with
        // a full clip. Helmet 2 shows Helmet2 and hides the hair; helmet 0 shows only the hair.
        PlayerPrefs.SetInt(gameSelectedWeapon, 6);
        PlayerPrefs.SetInt(gameSelectedHelmet, 2);
        Load("Sniperman");
        Assert.True(Shown("AWM") && !Shown("Glock"));
        Assert.All(Get<PlayerWeapons>("FPSWeapons").totalPlayerWeapons, w => Assert.Equal(w.bulletsPerClip, w.bulletsLeft));
        Assert.Equal("/ 5", TextOf("txt_weaponClipSize"));
        Assert.Equal((true, false, false), (Host.Find("Helmet2").activeSelf, Host.Find("Helmet1").activeSelf, Host.Find("obj_Hairs").activeSelf));
        PlayerPrefs.SetInt(gameSelectedHelmet, 0);
        Load("Sniperman");
        Assert.Equal((false, false, true), (Host.Find("Helmet2").activeSelf, Host.Find("Helmet1").activeSelf, Host.Find("obj_Hairs").activeSelf));
    }

    // An AI destroyed in play is saved dead; loading puts its dead replacement where it died.
    [Fact]
    public void AISaverReplacesADeadAIOnLoad()
    {
        Load("Sniperman");
        GameObject enemy = Host.Find("Enemy1");
        enemy.transform.position = new Vector3(8, 0, 2);
        Object.Destroy(enemy);
        SaveSystem.SaveToSlot(1);
        SaveSystem.LoadFromSlot(1);
        // The wait lets the load's scene changes apply before the dead replacement is looked up.
        Host.Wait(0.1f);
        Assert.Null(Host.Find("Enemy1"));
        Assert.Equal(new Vector3(8, 0, 2), Host.Find("Enemy1Dead").transform.position);
    }

    [Fact]
    public void MinimapPartsMeasureRotateAndGroup()
    {
        Load("Sniperman");
        InnerMap map = Get<InnerMap>("InnerMap");
        // The default radius is 50. After resizing to 80 by 300 it is 40, half of the 80 side.
        Assert.Equal(50, map.getMapRadius());
        map.InnerMapRect.sizeDelta = new Vector2(80, 300);
        Assert.Equal(40, map.getMapRadius());
        Host.Find("Minimap").transform.rotation = Quaternion.Euler(0, 0, 30);
        // The arrow ends at the given 75 degrees even though its parent is turned by 30 degrees.
        Get<MapArrow>("MapArrow").rotate(Quaternion.Euler(0, 0, 75));
        Assert.Equal(Quaternion.Euler(0, 0, 75), Host.Find("MapArrow").transform.rotation);
        // MarkerGroupRect is the very RectTransform on the MarkerGroup object.
        Assert.Same(Get<RectTransform>("MarkerGroup"), Get<MarkerGroup>("MarkerGroup").MarkerGroupRect);
    }

    // InitLoading's timed steps (the menu loads the mission at 5 s, before the last one), and LoadScene's progress.
    [Fact]
    public void LoadingBarStepsAndFollowsTheSceneLoad()
    {
        // From the menu, Play steps the bar to 0.2 at 1 s and to 0.9 at 2.5 s.
        LoadMenu();
        Host.Click("btn_Play");
        Image bar = Get<Image>("img_FillBar");
        Assert.Equal(0, bar.fillAmount);
        Host.Wait(1);
        Assert.Equal(0.2f, bar.fillAmount, 3);
        Host.Wait(1.5f);
        Assert.Equal(0.9f, bar.fillAmount, 3);
        Replay();
        bar = Get<Image>("img_FillBar");
        // The loading screen is activated by hand inside the mission, so InitLoading can run its
        // whole sequence and reach 1 by 5.5 s.
        Host.Find("scrn_Loading").SetActive(true);
        Get<UILoading>("scrn_Loading").InitLoading();
        Host.Wait(5.5f);
        Assert.Equal(1, bar.fillAmount);
        Host.Click("btn_Pause");
        // Main Menu resets the bar to 0 at once, then follows the scene load to 0.9 as MainMenu
        // opens.
        Host.Click("btn_MainMenu");
        Assert.Equal(0, bar.fillAmount);
        Host.Wait(0.05f);
        Assert.Equal((0.9f, "MainMenu"), (bar.fillAmount, Scene));
    }

    [Fact]
    public void InitialSceneFillsTheLoaderInSteps()
    {
        Load("Initial");
        Image loader = Get<Image>("loader");
        // Waits add up, so the loader reads 0.25 at 1 s, 0.5 at 2 s, 0.65 at 3 s and 0.98 at 4.5
        // s, each compared exactly.
        foreach (var (seconds, fill) in new[] { (1f, 0.25f), (1f, 0.5f), (1f, 0.65f), (1.5f, 0.98f) })
        {
            Host.Wait(seconds);
            Assert.Equal(fill, loader.fillAmount);
        }
    }

    // 0 and 1 both complete the first objective (spawning its enemies); n completes objectives[n-1].
    [Fact]
    public void CompleteObjectiveIndexes()
    {
        foreach (int index in new[] { 0, 1 })
        {
            Load("Sniperman");
            Game.CompleteObjective(index);
            Assert.True(Shown("Lookouts"));
            Assert.Equal("CII", Statuses());
            Host.Wait(3);
            Assert.Equal(Landed, TextOf("txt_Message"));
        }
        // Reusing the scene from the last loop pass, index 3 completes objective 3 while objective
        // 2 stays open, and it hides the Guards.
        Game.CompleteObjective(3);
        Assert.Equal("CIC", Statuses());
        Assert.False(Shown("Guards"));
        Host.Wait(3);
        Assert.Equal("Objective 3 completed: the security area is open.", TextOf("txt_Message"));
    }

    // Holding before objective 1 warns once and fills nothing, even once it is done, until released.
    [Fact]
    public void UnlockWarningBlocksUntilRelease()
    {
        Load("Sniperman");
        Host.Trigger("SecurityMachine", true);
        // Holding before objective 1 is done shows the warning within 3.5 s.
        Host.Press("btn_UnlockSecurity", true);
        Host.Wait(3.5f);
        Assert.Equal("Agent! You need to complete objective 1 first to proceed next.", TextOf("txt_Message"));
        // Completing objective 1 while the button is still held does not start the fill.
        Game.CompleteObjective(1);
        Host.Wait(0.5f);
        Assert.Equal(0, Get<Slider>("sldr_ObjectiveBar").value);
        Assert.False(Shown("thirdPersonModel"));
        // Only a release followed by a new press lets 2 s of holding unlock the machine.
        Host.Press("btn_UnlockSecurity", false);
        Host.Press("btn_UnlockSecurity", true);
        Host.Wait(2);
        Assert.False(Shown("btn_UnlockSecurity"));
        Assert.Equal("CIC", Statuses());
    }

    // Only in the load game path, key objectiveN = 1 completes objective n; other values leave it incomplete.
    [Fact]
    public void LoadGameReadsObjectiveKeys()
    {
        foreach (string type in new[] { "LoadGame", "NewGame" })
        {
            PlayerPrefs.SetString(gameTypeKey, type);
            PlayerPrefs.SetInt("objective1", 1);
            // A value of 2 does not count as complete.
            PlayerPrefs.SetInt("objective2", 2);
            Load("Sniperman");
            Assert.Equal(type == "LoadGame" ? "CII" : "III", Statuses());
        }
    }

    [Fact]
    public void GameOverFiresOnce()
    {
        Replay();
        // The player stays at zero hit points for the whole 2 s wait, yet GAME_OVER is logged
        // once.
        Player.hitPoints = 0;
        Host.Wait(2);
        Assert.True(Shown("scrn_GameOver") && !Shown("obj_crossHair"));
        Assert.Equal("Don't lose hope Agent! Try achieving to complete mission objective again!", TextOf("txt_GameOver"));
        Assert.Single(Regex.Matches(output.ToString(), "GameEvent: GAME_OVER 0"));
    }

    // Slider value n (cut to an integer, up to Length-1) gives arr_zoomFOV[n]; Focus jumps to the last step; time is normal after 1 s.
    [Fact]
    public void ZoomSliderSteps()
    {
        PlayerPrefs.SetInt(gameSelectedWeapon, 6);
        Replay();
        Host.Click("btn_Zoom");
        Slider zoom = Get<Slider>("sldr_Zoom");
        WeaponBehavior awm = Get<WeaponBehavior>("AWM");
        // AWM's slider runs from 0 to 3, which gives four zoom steps.
        Assert.Equal((3f, 0f), (zoom.maxValue, zoom.value));
        // 2 gives 20, 0 gives 40, 5 ends at step 3 giving 10, and 1.6 is cut to 1 giving 30. So
        // the steps here run 40, 30, 20, 10.
        foreach (var (value, fov) in new[] { (2f, 20f), (0f, 40f), (5f, 10f), (1.6f, 30f) })
        {
            Host.Slide("sldr_Zoom", value);
            Assert.Equal(fov, awm.zoomFOV);
        }
        Host.Click("btn_Focus");
        Assert.Equal((10f, 3f), (awm.zoomFOV, zoom.value));
        // Focus's bullet time still holds at 0.5 s and is over by 1.2 s, with motion blur off
        // again.
        Host.Wait(0.5f);
        Assert.Equal(0.9f, Time.timeScale);
        Host.Wait(0.7f);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Get<MotionBlur>("FPSCamera").enabled);
    }
}
