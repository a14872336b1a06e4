/*
 * Runs one mission scene: the HUD, the objective list, the save screen and the switch between the
 * first-person rig and a third-person model. Start builds the objective rows and picks one of
 * three entry paths from configuration keys: the helicopter sequence, a post-landing start, or a
 * restore of objective status from a save. Trigger components pass in the current machine,
 * switcher or save point through Register/Set methods, and those buttons start coroutines that end
 * in CompleteObjective. Objective status lives in the objectives list, is written to
 * "objective<index>" keys on save and is read back on load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PixelCrushers;
#region Global Structs

/// <summary>
/// One mission objective. CompleteObjective(n) and GetStatusOfObjective(n) read list position n-1,
/// so the list order must match the 1-based index values.
/// </summary>
[System.Serializable]
public class GameObjective {

	/// <summary>
	/// Shown as "Objective : n" and used to build the save key "objective" + index.
	/// </summary>
	public int index;
	public string description;
	public string des_Completed;
	public bool status;
	/// <summary>
	/// When set, completing this objective also initializes the spawner at the same list position.
	/// </summary>
	public bool spawnEnemy;
	/// <summary>
	/// When set, completing this objective raises the FREE_TPS integration event.
	/// </summary>
	public bool isShowAD;
	public AudioClip audio;
}
#endregion


public class SniperManGameManager : Singleton<SniperManGameManager>
{
	

	public	 GameObject scrn_scope;
	[SerializeField]	private CanvasGroup scrn_SaveGame;
	[SerializeField]	private Slider sldr_Zoom;
	[SerializeField]	private Button btn_SaveGame;
	[SerializeField]	private Button btn_Focus;
	[SerializeField]	private Button btn_UnlockSecurity;
	[SerializeField]	private Button btn_Switch;
	[SerializeField]	private Button btn_Objectve;
	[SerializeField]	private Button btn_BackObjective;
	[SerializeField]	private GameObject itemObjective;
	[SerializeField]	private GameObject scrn_Objectives;
	[SerializeField]	private GameObject scrn_GameOver;
	[SerializeField]	private Transform pnl_Objectives;
	[SerializeField]	private Slider sldr_ObjectiveBar;
	[SerializeField]	private Image img_HealthBar;
	[SerializeField]	private GameObject obj_crossHair;
	public				GameObject obj_CutScene;
	public				GameObject obj_HeliMission;
	[SerializeField]	private Text txt_weaponClipSize;
	[SerializeField]	private Text txt_BulletsLeft;
	[SerializeField]	private FadeInOut fade;
	[SerializeField]	private GameObject thirdPersonModel;
	[SerializeField]	private GameObject thirdPersonCam;
	[SerializeField]	private GameObject thirdPersonUI;
	[SerializeField]	private Image bloodScreen;
	[SerializeField]	private AudioListener listener;
	[SerializeField]	private GameObject[] skyDiverObjects;
	[SerializeField]	private GameObject[] mapObjects;
	/// <summary>
	/// First-person rig objects, switched on and off together by SetFPSPlayer. InitRefrences takes
	/// the first entry with an FPSPlayer as player, and element 8 as playerControls, so the list
	/// needs at least nine entries.
	/// </summary>
	[SerializeField]	List<GameObject> mainFPS = new List<GameObject>();

	[SerializeField]	List<GameObjective> objectives = new List<GameObjective>();
	/// <summary>
	/// Indexed in step with objectives by CompleteObjective, and directly by Switcher.spawnerIndex.
	/// </summary>
	[SerializeField]	private EnemySpawnersController[]  spawners;
	#region Helmets and Messages

	public	  Messages[] missionMessages;
	public	  GameObject[] helmets;
	#endregion

	Switcher currentSwitcher;
	GameObject player;
	WeaponBehavior curr_Weapon;
	DynamicMessageController dynamicMessage;
	Slider sldr_SaveGame;
	Text txt_DescriptionSaveGameScreen;
	Button btn_OKSaveGameScreen;
	ObjectiveMachine currentMachine;
	GameObject playerControls;
	bool isZoomed;
	FPSPlayer fpsComponent;
	/// <summary>
	/// Amount added to the security bar on each UpdateUnlockSecurityBar call. With maxValue 5 the
	/// bar finishes at 4.8, which takes 96 calls.
	/// </summary>
	float increasingOffset=0.05f;
	/// <summary>
	/// Objective UI rows, created in the same order as objectives, so row i shows objective i.
	/// </summary>
	List<GameObject> ref_Objectives = new List<GameObject>();
	[HideInInspector]
	public	bool isSecurityMachineInit;
	[SerializeField]	private Button btn_Replay;
	[SerializeField]	private Button btn_MainMenu;
	[SerializeField]	private Button btn_Pause;
	[SerializeField]	private Button btn_Resume;
	[SerializeField]	private UILoading scrn_Loading;
	[SerializeField]	private GameObject scrn_Pause;

	[SerializeField]	private GameObject obj_useButton;
	[SerializeField]	private GameObject obj_Hairs;
	public	 Text txt_GameOver;

	GameSavePoint currentSavePoint;
	bool isGameOver;


	public	  void SetUseButton(bool val) { obj_useButton.SetActive(val); }

	/// <summary>
	/// InitRefrences must run first because it finds btn_OKSaveGameScreen, which gets a listener a
	/// few lines below.
	/// </summary>
	void Awake ()
	{
		InitRefrences();
		sldr_Zoom.onValueChanged.AddListener(delegate { OnValueChangeZoomSlider();});
		
		btn_Focus.onClick.AddListener(OnFocus);
		btn_SaveGame.onClick.AddListener(OnSaveGame);
		btn_OKSaveGameScreen.onClick.AddListener(OnOKSaveGame);
		btn_Switch.onClick.AddListener(OnSwitch);
		btn_Objectve.onClick.AddListener(OnObjective);
		btn_BackObjective.onClick.AddListener(OnBackObjective);
		btn_Replay.onClick.AddListener(OnReplay);
		btn_MainMenu.onClick.AddListener(OnMainMenu);
		btn_Pause.onClick.AddListener(OnPause);
		btn_Resume.onClick.AddListener(OnResume);
	}

	/// <summary>
	/// index is 1-based; 0 or a value above the objective count throws.
	/// </summary>
	public	 bool GetStatusOfObjective(int index){
	return	 objectives[index-1].status;
	}


	/// <summary>
	/// Time.timeScale is global and survives scene loads, so it is reset here in case a pause left
	/// it at 0.
	/// </summary>
	public void OnReplay(){
		Time.timeScale = 1;
		scrn_Pause.SetActive(false);
		IntegrationManager.Instance.GameEvent (EventName.REPLAYED, 0);
		LoadScene(SceneManager.GetActiveScene().name);
	}
	
	public void OnMainMenu(){
		Time.timeScale = 1;
		scrn_Pause.SetActive(false);
		IntegrationManager.Instance.GameEvent (EventName.QUIT_TO_MAIN, 0);
		LoadScene("MainMenu");
	}
	void OnResume(){
		Time.timeScale = 1;
		scrn_Pause.SetActive(false);
		obj_crossHair.gameObject.SetActive (true);
		}
	void OnPause(){
		Time.timeScale = 0;
		obj_crossHair.gameObject.SetActive (false);
		scrn_Pause.SetActive(true);
		IntegrationManager.Instance.GameEvent (EventName.PAUSED, 0);


	}

	void LoadScene(string str){
		scrn_Loading.gameObject.SetActive(true);
		scrn_Loading.LoadScene(str);
	}

	/// <summary>
	/// Order matters: InitGame can restore objective status from a save before
	/// CreateObjectiveScreen draws the rows from that status.
	/// </summary>
	void Start ()
	{
		InitUIScreens();
		InitGame();
		CreateObjectiveScreen();
		InitAllWeapons();
		InitPlayerHelmet();
	}

	/// <summary>
	/// Every weapon's stats are initialized before the configured weapon is selected by the
	/// coroutine.
	/// </summary>
	void InitAllWeapons(){
		foreach (var item in fpsComponent.PlayerWeaponsComponent.totalPlayerWeapons) {
			item.InitWeaponStats();
		}
		StartCoroutine(fpsComponent.PlayerWeaponsComponent.SelectWeapon(GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameSelectedWeapon)));
	}

	/// <summary>
	/// A configured value of 0 means no helmet and the hair stays visible. A value n shows
	/// helmets[n-1] and hides the hair.
	/// </summary>
	void InitPlayerHelmet(){
		foreach (var item in helmets) {
			item.SetActive(false);
		}
		if(!GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameSelectedHelmet).Equals(0)){
			obj_Hairs.SetActive(false);
			helmets[GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameSelectedHelmet)-1].SetActive(true);
		}
	}
	/// <summary>
	/// isGameOver latches, so GameOver runs once even though hitPoints stays at or below zero every
	/// frame after death.
	/// </summary>
	void Update ()
	{
		
		if (fpsComponent.hitPoints <= 0 && !isGameOver) {
			isGameOver = true;
			txt_GameOver.text =  "Don't lose hope Agent! Try achieving to complete mission objective again!";
			GameOver();
		}
		
	}

	/// <summary>
	/// Ammo text is shown only for weapons that use ammo. The health fill is hit points divided by
	/// 100, so 35 hit points gives a fill of 0.35.
	/// </summary>
	void LateUpdate(){
		if (curr_Weapon && curr_Weapon.isAmmo) {
			txt_weaponClipSize.gameObject.SetActive(true);
			txt_BulletsLeft.gameObject.SetActive(true);
			txt_weaponClipSize.text = "/ "+curr_Weapon.bulletsPerClip.ToString();
			txt_BulletsLeft.text = " "+curr_Weapon.bulletsLeft.ToString();
		} else {
			txt_weaponClipSize.gameObject.SetActive(false);
			txt_BulletsLeft.gameObject.SetActive(false);
		}
		
		if (img_HealthBar && fpsComponent) {
			float hp = fpsComponent.hitPoints;
			img_HealthBar.fillAmount = hp /100f;
		}
		
	}
	
	/// <summary>
	/// Uses the same helmet mapping as InitPlayerHelmet (n selects helmets[n-1]), but does not hide
	/// the other helmets or the hair first.
	/// </summary>
	void InitCharacterModel(){
		int receievedState = (GameConfiguration.GetIntegerGameKeyValue (GameConfiguration.gameSelectedWeapon));
		int helmetState = GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameSelectedHelmet);
		if (helmetState > 0) {
			helmets[helmetState-1].SetActive (true);
		}
		StartCoroutine	(fpsComponent.PlayerWeaponsComponent.SelectWeapon(receievedState));
	}
	
	void InitUIScreens ()
	{
		scrn_SaveGame.alpha = 0;
		scrn_SaveGame.blocksRaycasts = false;
	}

	/// <summary>
	/// Writes 1 only for completed objectives. An existing key is never set back to 0 here.
	/// </summary>
	void SetObjectiveStatus(){
		foreach (var item in objectives) {
			if (item.status) {
				GameConfiguration.SetIntegerGameKeyValue("objective"+item.index.ToString(),1);
			}
		}
	}
	/// <summary>
	/// Any stored value other than 1 loads as incomplete.
	/// </summary>
	void InitObjectiveStatusLoadGame(){
		foreach (var item in objectives) {
			if (GameConfiguration.GetIntegerGameKeyValue("objective"+item.index.ToString()).Equals(1)) {
				item.status = true;
			} else {
				item.status = false;
			}
		}
	}


	/// <summary>
	/// Updates the third child of each row in place. This relies on ref_Objectives matching the
	/// order of objectives.
	/// </summary>
	void InitObjectiveStatus(){
		int count = 0;
		foreach (GameObjective item in objectives) {
			if (item.status.Equals(true)) {
				ref_Objectives[count].transform.GetChild(2).GetComponent<Text>().text = GetStatus(true, (ref_Objectives[count].transform.GetChild(2).GetComponent<Text>()));
			} else {
				ref_Objectives[count].transform.GetChild(2).GetComponent<Text>().text = GetStatus(false, (ref_Objectives[count].transform.GetChild(2).GetComponent<Text>()));
			}
			count++;
		}
	}
	/// <summary>
	/// Each instantiated row needs child 0 for the title, child 1 for the description and child 2
	/// for the status text.
	/// </summary>
	void CreateObjectiveScreen(){
		foreach (var item in objectives) {
			GameObject newItem = Instantiate(itemObjective);
			ref_Objectives.Add(newItem);
			newItem.transform.SetParent(pnl_Objectives,false);
			newItem.transform.GetChild(0).GetComponent<Text>().text = "Objective : "+item.index.ToString();
			newItem.transform.GetChild(1).GetComponent<Text>().text = item.description;
			newItem.transform.GetChild(2).GetComponent<Text>().text = GetStatus(item.status,(newItem.transform.GetChild(2).GetComponent<Text>()));
		}
	}
	/// <summary>
	/// Sets the text colour as a side effect, blue for completed and red for incomplete, and
	/// returns the label.
	/// </summary>
	string GetStatus(bool status, Text textComp){
		string msg = string.Empty;
		if (status) {
			textComp.color = Color.blue;
			msg = "COMPLETED.";
			
		} else {
			textComp.color = Color.red;
			msg = "INCOMPLETE.";
		}
		return msg;
	}



	/// <summary>
	/// Statuses are refreshed each time the screen opens, and the map objects are hidden while it
	/// is open.
	/// </summary>
	void OnObjective(){
		InitObjectiveStatus();
		EnableMap(false);
		scrn_Objectives.SetActive(true);
	}

	void OnBackObjective(){

		scrn_Objectives.SetActive(false);
	}

	/// <summary>
	/// Three paths. If the game type is not "LoadGame" and the cut-scene key is 0, this is a fresh
	/// start through the helicopter sequence. If that key is non-zero, the landing already
	/// happened: the player is enabled and the first objective completed after one second. If the
	/// type is "LoadGame", objective status is restored, the interior is shown, and the player is
	/// enabled after three seconds.
	/// </summary>
	void InitGame(){
		if(!GameConfiguration.GetStringGameKeyValue(GameConfiguration.gameTypeKey).Equals("LoadGame")){
		if(GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameStartCutSceneKey).Equals(0)){
				SetObject(obj_Interior,false);
				SetObject(obj_InnerLap,false);
			fade.useStart = false;	
			
				StartCoroutine(StartGameFromHeliMission());
		} else {
				SetObject(obj_InnerLap,false);
				SetObject(obj_Interior,false);
			fade.SetAlpha(0,0.5f);
			obj_crossHair.SetActive(true);
				// Invoke looks methods up by string, so renaming EnableObj, DelayMap or
				// DelayObjective silently stops these calls.
				Invoke("EnableObj",1);
				Invoke("DelayMap",1);
				Invoke("DelayObjective",1);
				
		}
		} else {
			InitObjectiveStatusLoadGame();
			obj_Interior.SetActive(true);
			fade.SetAlpha(0,0.5f);
			obj_crossHair.SetActive(true);
			Invoke("EnableObj",3);
			Invoke("DelayMap",3);
		}
	}
	/// <summary>
	/// CompleteObjective treats 0 like 1, so this completes the first objective.
	/// </summary>
	void DelayObjective(){
CompleteObjective(0);
	}
	void DelayMap(){
		EnableMap(true);
	}
	/// <summary>
	/// Turns the audio listener back on, which GameOver turns off, and ends player invulnerability.
	/// </summary>
	void EnableObj(){
		listener.enabled = true;
		fpsComponent.invulnerable = false;
	}
	/// <summary>
	/// The save screen's first child must hold the progress slider, the description text and the OK
	/// button. GetComponentInChildren returns the first match of each. If no mainFPS entry has an
	/// FPSPlayer, player stays null and the next lookup throws.
	/// </summary>
	void InitRefrences(){
		dynamicMessage = FindObjectOfType<DynamicMessageController>();
		sldr_SaveGame = scrn_SaveGame.transform.GetChild(0).GetComponentInChildren<Slider>();
		txt_DescriptionSaveGameScreen = scrn_SaveGame.transform.GetChild(0).GetComponentInChildren<Text>();
		btn_OKSaveGameScreen = scrn_SaveGame.transform.GetChild(0).GetComponentInChildren<Button>();
		foreach (var item in mainFPS) {
			if (item.GetComponent<FPSPlayer>()) {
				player = item;
				break;
			}
		}
		fpsComponent = player.GetComponent<FPSPlayer>();
		playerControls = mainFPS[8];
	}

	/// <summary>
	/// Waits one second, fades, hides the first-person rig and shows the helicopter mission.
	/// PlayerLand later brings the rig back through SwitchController.
	/// </summary>
	IEnumerator StartGameFromHeliMission(){
		yield return new WaitForSeconds(1);
		fade.SetAlpha(0,1);
		SetFPSPlayer(false);
		EnableObj();
		obj_HeliMission.SetActive(true);
	}

	IEnumerator StartGameFromLastSave(){
		yield return new WaitForSeconds(2);
		fade.SetAlpha(0,0.5f);
		obj_crossHair.SetActive(true);
	}

	void SetFPSPlayer(bool val){
		foreach (var item in mainFPS) {
			item.SetActive(val);
		}
	}

	public	 void ShowDynamicMessage(string str, AudioClip audio){
		StartCoroutine	(dynamicMessage.TypeText(PopupInEffects.Right, audio, str,0.03f,5f));
	}

	public	 void SetCurrentWeapon(WeaponBehavior weapon){
		curr_Weapon = weapon;
	}


	/// <summary>
	/// Works only with sniper weapons. Entering the scope hides the weapon mesh after a 0.05 second
	/// Invoke, while leaving the scope restores it at once.
	/// </summary>
	public	 void ZoomToggle(){
		if (curr_Weapon == null || !curr_Weapon.isSniper) {
			return;
		}
		
		if (!isZoomed) {
			isZoomed = !isZoomed;
			Invoke ("DisableMesh", 0.05f);
		} else {
			isZoomed = !isZoomed;
			EnableMesh ();
		}
	}
	
	/// <summary>
	/// Resets the zoom slider before the scope screen appears, and hides the player controls and
	/// map while scoped.
	/// </summary>
	void DisableMesh ()
	{
		curr_Weapon.weaponMesh.transform.gameObject.SetActive (false);
		InitSliderValue ();
		scrn_scope.SetActive (true);
		playerControls.SetActive(false);
		EnableMap(false);
	}

	public void EnableMesh ()
	{
		scrn_scope.SetActive (false);
	
		curr_Weapon.weaponMesh.transform.gameObject.SetActive (true);
		playerControls.SetActive(true);
		EnableMap(true);
	}
	
	/// <summary>
	/// The slider value is truncated to an index into arr_zoomFOV. With three FOVs, maxValue is 2,
	/// so a value of 1.6 selects entry 1.
	/// </summary>
	void OnValueChangeZoomSlider ()
	{
		int index = (int)sldr_Zoom.value;
		
		curr_Weapon.zoomFOV = curr_Weapon.arr_zoomFOV[index];
	}
	
	/// <summary>
	/// The range 0..Length-1 keeps OnValueChangeZoomSlider inside the array. Resetting the value to
	/// 0 fires onValueChanged when the value changes, which selects the first FOV.
	/// </summary>
	void InitSliderValue ()
	{
		sldr_Zoom.maxValue = curr_Weapon.arr_zoomFOV.Length - 1;
		sldr_Zoom.value = 0;
	}

	/// <summary>
	/// Jumps to the last FOV entry and moves the slider to match. It also starts bullet time with
	/// motion blur, which WaitBeforeSetTimeScale undoes.
	/// </summary>
	void OnFocus(){
		StartCoroutine(WaitBeforeSetTimeScale(2));
		Camera.main.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled =true;
		curr_Weapon.zoomFOV = curr_Weapon.arr_zoomFOV[curr_Weapon.arr_zoomFOV.Length-1];
		sldr_Zoom.value = sldr_Zoom.maxValue;
	}

	
	void OnSaveGame ()
	{
		StartCoroutine(SaveGame());
	}

	void OnOKSaveGame ()
	{
		scrn_SaveGame.alpha = 0;
		EnableMap(true);
		scrn_SaveGame.blocksRaycasts = false;
		ResetSaveGameScreen();
	}

	void ResetSaveGameScreen(){
		txt_DescriptionSaveGameScreen.text = " ";
		sldr_SaveGame.value = 0;
		btn_OKSaveGameScreen.interactable = false;
	}

	/// <summary>
	/// Shows the save screen, then fills the bar by 0.1 every 0.05 seconds; a maxValue of 1 takes
	/// ten steps, about half a second. The OK button stays disabled until the final message, so the
	/// screen cannot be closed mid-save.
	/// </summary>
	IEnumerator SaveGame(){
		EnableMap(false);
		scrn_SaveGame.alpha = 1;
		scrn_SaveGame.blocksRaycasts = true;
		txt_DescriptionSaveGameScreen.text = "Saving game progress ... ";
		btn_OKSaveGameScreen.interactable = false;
		
		while (sldr_SaveGame.value < sldr_SaveGame.maxValue) {
			sldr_SaveGame.value += 0.1f;
			yield return new WaitForSeconds(0.05f);
		}
		// The save point's key is written here, before SetSaveGameButton(null, false) drops the
		// reference.
		if (currentSavePoint) {
			GameConfiguration.SetIntegerGameKeyValue(currentSavePoint.pointName, 1);
			currentSavePoint.InitSavePoint();
		}
		SetSaveGameButton(null,false);
		SetObjectiveStatus();
		SaveSystem.SaveToSlot(1);
		yield return new WaitForSeconds(0.75f);
		txt_DescriptionSaveGameScreen.text = "Your game progress is saved successfully.";
		btn_OKSaveGameScreen.interactable = true;
	}

	/// <summary>
	/// The sec argument is not read. WaitForSeconds counts scaled time, so if bullet time lowers
	/// timeScale, this one-second wait lasts longer in real time.
	/// </summary>
	IEnumerator WaitBeforeSetTimeScale(float sec){
		FindObjectOfType<FPSPlayer>().StartCoroutine(FindObjectOfType<FPSPlayer>().ActivateBulletTime(0.9f));
		
		yield return new WaitForSeconds(1f);
		Camera.main.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled =false;
		Time.timeScale = 1;
	}

	/// <summary>
	/// fval switches the first-person controls and sval the third-person UI.
	/// </summary>
	public void SwitchUI(bool fval, bool sval){
		playerControls.SetActive(fval);
		thirdPersonUI.SetActive(sval);
	}

	public void LoadGame(){
		if (SaveSystem.HasSavedGameInSlot(1)) {
			SaveSystem.LoadFromSlot(1);
		}
	}

	public void AddPlayerObject(GameObject obj){
		mainFPS.Add(obj);
	}

	public void InitializeSpawnerController(int index){
spawners[index].InitEnemies();
	}

	/// <summary>
	/// Objective n maps to objectives[n-1] and spawners[n-1]; 0 maps to the first entry like 1. For
	/// example, CompleteObjective(2) marks the second objective and may start spawners[1]. Nothing
	/// checks for a completed objective, so a repeat call replays its message.
	/// </summary>
	public void CompleteObjective(int index){
		if (index.Equals(0)) {
			objectives[index].status = true;
			StartCoroutine(dynamicMessage.TypeText(GetEffect(),objectives[index].audio, objectives[index].des_Completed,0.03f,2));
			if (objectives[index].spawnEnemy) {
				spawners[index].InitEnemies();
			}
			if (objectives[index].isShowAD) {
				IntegrationManager.Instance.GameEvent(EventName.FREE_TPS,0);
			}
		} else {
			objectives[index-1].status = true;
			StartCoroutine(dynamicMessage.TypeText(GetEffect(),objectives[index-1].audio, objectives[index-1].des_Completed,0.03f,2));
			if (objectives[index-1].spawnEnemy) {
				spawners[index-1].InitEnemies();
			}

			if (objectives[index-1].isShowAD) {
				IntegrationManager.Instance.GameEvent(EventName.FREE_TPS,0);
			}
		}
	} 

	/// <summary>
	/// Random.Range with integers excludes 12, giving 0..11. That splits into four bands of three:
	/// 0-2 Left, 3-5 Right, 6-8 Top, 9-11 Bottom, so each effect has a one-in-four chance.
	/// </summary>
	PopupInEffects GetEffect(){
		int temp =Random.Range(0,12);
		PopupInEffects eff = PopupInEffects.Left;
		if (temp >= 3 && temp < 6) {
			eff = PopupInEffects.Right;
		} else if (temp >= 6 && temp < 9) {
			eff = PopupInEffects.Top;
		} else if (temp >= 9 && temp < 12) {
			eff = PopupInEffects.Bottom;
		}
		return eff;
	}
	/// <summary>
	/// The bar's maxValue comes from the machine's count, and the unlock button shows the machine's
	/// sprite.
	/// </summary>
	public void RegisterThisMachine(ObjectiveMachine machine){
		this.currentMachine = machine;
		sldr_ObjectiveBar.maxValue = currentMachine.count;
		btn_UnlockSecurity.image.sprite = machine.spr_Objective; 
		btn_UnlockSecurity.gameObject.SetActive(true);
	
	}

	/// <summary>
	/// Clears whichever machine is current; the argument is not checked.
	/// </summary>
	public void UnRegisterThisMachine(ObjectiveMachine machine){
		currentMachine = null;
		btn_UnlockSecurity.gameObject.SetActive(false);
		sldr_ObjectiveBar.value = 0;

	}

	/// <summary>
	/// Save-point triggers pass themselves with true. SaveGame passes null with false to hide the
	/// button after saving.
	/// </summary>
	public void SetSaveGameButton(GameSavePoint point, bool val){
		currentSavePoint = point;
		btn_SaveGame.gameObject.SetActive(val);
	}

	public void SetFade(float val, float timeToFade){
		fade.SetAlpha(val, timeToFade);
	}

	/// <summary>
	/// Needs a registered machine that has an AudioSource, since currentMachine is used directly.
	/// </summary>
	public void PlayUnlockingSound(bool val){
		currentMachine.GetComponent<AudioSource>().enabled = val;
		
	}

	public void SetSecurityBarStats(bool status, float value){
		sldr_ObjectiveBar.gameObject.SetActive(status);
		sldr_ObjectiveBar.value = value;
	}

	bool isObjectiveWarningShown;
	public void ResetObjectiveWarning(){
		isObjectiveWarningShown = false;
	}

	/// <summary>
	/// Each call advances the bar by increasingOffset. The first call of a run switches to the
	/// third-person view, and isSecurityMachineInit stops that switch from repeating.
	/// </summary>
	public	 void UpdateUnlockSecurityBar(UnlockSecurityButton btn){

		// When the machine needs an earlier objective that is not done, a warning is shown once
		// and isObjectiveWarningShown blocks further presses until ResetObjectiveWarning clears it.
		if (currentMachine.isObjectivesToComplete && !isObjectiveWarningShown) {
			
			// completedObjectIndex is 1-based, matching objectives[n-1] elsewhere.
			if (objectives [currentMachine.completedObjectIndex-1].status.Equals (true)) {
				isObjectiveWarningShown = false;
			} else {
				StartCoroutine (dynamicMessage.TypeText (PopupInEffects.Top, null, "Agent! You need to complete objective " + currentMachine.completedObjectIndex + " first to proceed next.", 0.03f, 2));
				isObjectiveWarningShown = true;
				Debug.Log("Abc");
				return;
			}
		}
		Debug.Log("beforeAvein");
		if (isObjectiveWarningShown) {
			return;
		} 
		Debug.Log("afterAvein");

		if (!isSecurityMachineInit) {
			EnableSecondaryCamAndPlayer ();
			isSecurityMachineInit = true;
		}
			if (!sldr_ObjectiveBar.gameObject.activeInHierarchy) {
				sldr_ObjectiveBar.gameObject.SetActive (true);
			}
			sldr_ObjectiveBar.value += increasingOffset;
			// Finishes 0.2 short of the maximum; with maxValue 3, the unlock fires once the bar
			// reaches 2.8. It then releases the button, clears the init flag, unlocks, and hides
			// the button and bar.
			if (sldr_ObjectiveBar.value >= (sldr_ObjectiveBar.maxValue) - 0.2f) {
				btn.SetIsPressed (false);
				isSecurityMachineInit = false;
				UnLockTheSecurity ();
				btn_UnlockSecurity.gameObject.SetActive (false);
				SetSecurityBarStats (false, 0f);
			}
		
		
	}

	/// <summary>
	/// The Animator State goes back to 0 before the machine is told it is unlocked.
	/// </summary>
	void UnLockTheSecurity(){
		thirdPersonModel.GetComponent<Animator>().SetFloat("State",0);
		currentMachine.UnlockedSecurity ();
		
	}
	
	/// <summary>
	/// Hides the first-person rig and places the third-person model and camera at the machine's
	/// transforms. The machine's animOffset is written to the State float.
	/// </summary>
	void EnableSecondaryCamAndPlayer(){
		SetFPSPlayer (false);
		Transform 
		camPos = currentMachine.cameraPos;
		Transform 
		charPos = currentMachine.thirdPersonPos;
		thirdPersonModel.transform.SetPositionAndRotation(charPos.position, charPos.rotation);
		thirdPersonCam.transform.SetPositionAndRotation(camPos.position, camPos.rotation);

		thirdPersonModel.SetActive (true);
		thirdPersonModel.GetComponent<Animator>().SetFloat("State",currentMachine.animOffset);
		thirdPersonCam.SetActive (true);
	}
	
	public void EnableFirstPerson(){
		thirdPersonModel.SetActive (false);
		thirdPersonCam.SetActive (false);
		SetFPSPlayer (true);
	}

	public void RegisterSwitcher(Switcher s){
		Debug.Log("player interact");
		currentSwitcher = s;
		btn_Switch.image.sprite = s.spr_Objective;
		btn_Switch.gameObject.SetActive(true);
	}
	public	 void UnRegisterSwitcher(Switcher s){
		currentSwitcher = null;
		btn_Switch.gameObject.SetActive(false);
	}

	/// <summary>
	/// The button is hidden before the coroutine starts, so a second press cannot start another
	/// sequence.
	/// </summary>
	void OnSwitch(){
		if (currentSwitcher) {
			btn_Switch.gameObject.SetActive(false);
			StartCoroutine(WaitBeforeEnableAgainFPS(currentSwitcher));
		}
	}

	IEnumerator WaitBeforeEnableAgainFPS(Switcher currentSwitcher){
		// The switcher is passed in because leaving the trigger sets the field currentSwitcher to
		// null while this coroutine is running.
		bool isObjective = currentSwitcher.isObjective;
		int index = currentSwitcher.objectiveIndex;
			fade.SetAlpha(1,0.1f);
			Transform camPos = currentSwitcher.cameraPos;
			Transform charPos = currentSwitcher.thirdPersonPos;
			thirdPersonModel.transform.SetPositionAndRotation(charPos.position, charPos.rotation);
			thirdPersonCam.transform.SetPositionAndRotation(camPos.position, camPos.rotation);
			yield return new WaitForSeconds(1);
			thirdPersonModel.SetActive(true);
		thirdPersonModel.GetComponent<Animator>().SetFloat("State",currentSwitcher.animOffset);
		thirdPersonCam.SetActive(true);
		fade.SetAlpha(0,0.1f);

		// The third-person scene plays for the switcher's time in seconds, counted in scaled time.
		yield return new WaitForSeconds(currentSwitcher.time);

fade.SetAlpha(1,0.1f);
		thirdPersonModel.GetComponent<Animator>().SetFloat("State",0);
		thirdPersonModel.SetActive(false);
		thirdPersonCam.SetActive(false);
		btn_Switch.gameObject.SetActive(false);
		if (currentSwitcher.isSpawnEnemy) {
			InitializeSpawnerController(currentSwitcher.spawnerIndex);
		}
		if(player){
		player.transform.SetPositionAndRotation(currentSwitcher.playerTargetPos.localPosition, currentSwitcher.playerTargetPos.localRotation);
		}
		yield return new WaitForSeconds(1f);
		fade.SetAlpha(0,0.1f);
		// Uses the index captured at the start, then completes the objective after the final
		// fade-in.
		if (isObjective) {
			CompleteObjective(index);
		}
	}

	/// <summary>
	/// On a landing, cut-scene key 1 is stored, so InitGame later takes the post-landing path
	/// instead of the helicopter sequence. A failed landing ends the game.
	/// </summary>
	public void PlayerLand(bool val){
		if (val) {
		StartCoroutine(SwitchController());
		GameConfiguration.SetIntegerGameKeyValue(GameConfiguration.gameStartCutSceneKey,1);
		} else {
			GameOver();
		}
	}
	
	/// <summary>
	/// Fades out, hides the helicopter, cut-scene and skydiver objects, and records the
	/// heli-mission key. After 1.5 seconds it restores the first-person rig, fades in and completes
	/// the first objective.
	/// </summary>
	IEnumerator SwitchController(){
		yield return new WaitForSeconds(1);
		fade.SetAlpha(1,0.5f);
		obj_HeliMission.SetActive(false);
		obj_CutScene.SetActive(false);
		foreach (var item in skyDiverObjects) {
			item.SetActive(false);
		}
		GameConfiguration.SetIntegerGameKeyValue(GameConfiguration.heliMission,1);
		yield return new WaitForSeconds(1.5f);
		SwitchUI(true, false);
		SetFPSPlayer(true);
		obj_crossHair.SetActive(true);
		fade.SetAlpha(0,0.5f);
		CompleteObjective(1);
		EnableMap(true);
		
	}

	 /// <summary>
	 /// The map objects are hidden while the scope, save screen or objective screen is open, and
	 /// shown again afterwards.
	 /// </summary>
	 void EnableMap(bool val){
		foreach (GameObject item in mapObjects) {
			item.SetActive(val);
		}
	}

	/// <summary>
	/// Restores the first-person controls so the third-person UI is not left showing, turns off the
	/// audio listener and shows the game-over screen.
	/// </summary>
	void GameOver(){
		SwitchUI(true, false);
		listener.enabled = false;
		obj_crossHair.SetActive(false);
		obj_crossHair.SetActive(false);
		scrn_GameOver.SetActive(true);
		IntegrationManager.Instance.GameEvent (EventName.GAME_OVER, 0);

	}


	/// <summary>
	/// The count is compared with Equals, so only the third lookout kill completes objective 2;
	/// later kills do not repeat it.
	/// </summary>
	int counterKilledLookOutEnemies;
	int totalLookOutEnemies = 3;
	public	 void OnLookOutEnemyKilled(){
		counterKilledLookOutEnemies ++;
		if (counterKilledLookOutEnemies.Equals(totalLookOutEnemies)) {
			CompleteObjective(2);
		}
		
	}

	[SerializeField]	GameObject[] waters;
	/// <summary>
	/// All water objects are switched together with the player's underwater state.
	/// </summary>
	public	 void PlayerUnderWater(bool val){
		foreach (var item in waters) {
			item.SetActive(val);
		}
	}

	[SerializeField]	GameObject obj_Interior;
	[SerializeField]	GameObject obj_Exterior;
	[SerializeField]	GameObject obj_InnerLap;
	public	 void SetObject(GameObject obj, bool val){
	obj.SetActive(val);
	}
}
