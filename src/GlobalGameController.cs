using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GlobalGameController : MonoBehaviour
{
    private int _cashedMachinesCount = -1;

    public static readonly string mainMenuSceneName = "MainMenu";
    public static readonly string introSceneName = "Intro";
    public static readonly string outroSceneName = "Outro";
    public static readonly string cafeSceneName = "CafeScene";
    public static readonly string houseSceneName = "HouseScene";
    public static readonly string customersAssetsPath = "Customers";
    public static readonly string gameDataConfigPath = "Configs/GameDataConfigs";


    public static GlobalGameController instance;

	private GameData data;
	private GameDataGeneralConfigs configs;

    public bool isDayComplete;

    public GameDataFile dataFile;


	public void Load() {
        DevToDev.Analytics.SetActiveLog(true);

		if (PlayerPrefs.GetInt(IntroController.INTRO_FLAG, 0) == 0) {
            try {
                LoadingController.LoadWithProgressBarFake(introSceneName);
            }
            catch {
                Intro();
            }
        }
		else {
            try{
                LoadingController.LoadWithProgressBarFake(mainMenuSceneName);
            }
            catch {
                GoToMainManu();
            }
        }
		InitController();
		CheckProfiles();
		InitProfile();
	}

	void CheckProfiles() {
		if (PlayerPrefs.GetInt("FirstLaunch") == 0) {
			UserProfileManager.ClearProfilesFolder();
			UserProfileManager.Init();
			PlayerPrefs.SetInt("FirstLaunch", 1);
		}
		else {
			UserProfileManager.SetActualVersionProfiles(configs.lastСompatibleGameVersion);
		}
	}

	void InitController()
	{
		InitSettings();
        InitComponents();
        InitSubscriptions();
    }

	void InitSettings()
	{
        UnityEngine.Input.multiTouchEnabled = false;
	}

    public void InitProfile()
    {
        if (GetAllProfiles().Count == 0) {
            CreateProfile(UserProfileManager.profileDefaultName);
		}
        dataFile = UserProfileManager.LoadProfile();
        data = dataFile.LoadData();
    }

    public void InitComponents()
    {
        AnalyticsManager.Init();
        XmlManager.ForceLoad();
		UserProfileManager.Init();
		configs = Resources.Load<GameDataGeneralConfigs>(gameDataConfigPath);
    }

	public void InitSubscriptions()
	{
		DialogueDisplay.OnDialogueComplete += DialogueDisplay_OnDialogueComplete;
	}

	private void Awake () {
		if (instance == null) {
			instance = this;
            Debug.Log(Application.version);
			DontDestroyOnLoad(this.gameObject);
        }
		else if (instance != this) {
			Destroy(this.gameObject);
			return;
		}
		Load();
	}

	void OnLevelWasLoaded(int level) {
		if (SceneManager.GetActiveScene().name == mainMenuSceneName) {
			MainMenuInit();
			if (PlayerPrefs.GetString("PreviousScene") == cafeSceneName) {
				if(isDayComplete){
                    data.lastBoughtAutomats.Clear();
					dataFile.SaveData(data);

                    isDayComplete = false;
				}
			}
		}
	}

	static void LoadScene(string sceneName) {
		PlayerPrefs.SetString("PreviousScene",SceneManager.GetActiveScene().name);
		if (UIWindowsManager.IsRegistredWindow<LoadingWindowUI>()) {
            UIWindowsManager.OpenWindow<LoadingWindowUI>();
			LoadingController.LoadWithProgressBar(sceneName);
		}
		else {
			SceneManager.LoadScene(sceneName);
		}
	}

	void MainMenuComponentsUpdate() {
		if (UIWindowsManager.instance != null) {
            DialogueManager.Init(configs.dialogues, data.dialogueComplete, UIWindowsManager.instance.GetWindow<CafeStatsWindowUI>().GetDialogueDisplay(), UIWindowsManager.instance.GetWindow<ShopWindowUI>().GetDialogueDisplay());
        }
	}

	void MainMenuInit() {
		GameObject.FindGameObjectWithTag("UIController").GetComponent<UIController>().ShowMenuUI(true);
		MainMenuComponentsUpdate();
	}

    //--------------------------------USER PROFILE---------------------------------------------------------\\

    public void CreateProfile (string profileName) {
		dataFile = UserProfileManager.CreateProfile();
		UserProfileManager.RenameProfile(dataFile.id, profileName);
		SelectProfile();
	}

	public string GetCurrentProfileName(){
		return dataFile.userName;
	}

	public bool IsUserNameCorrect(string username){
		return !String.IsNullOrEmpty(username) && !UserProfileManager.NameExists(username);
	}

	public void SelectProfile () {
		dataFile = UserProfileManager.LoadProfile();
		data = dataFile.LoadData();
        lastShowedStats = null;
	}

    public List<GameDataFile> GetAllProfiles() {
		return  UserProfileManager.GetAllProfiles();
	}

    public void ResetProfile () {
		dataFile = UserProfileManager.ResetProfile(this.dataFile.id);
		SelectProfile();
	}

    //--------------------------------APP SETTINGS---------------------------------------------------------\\

    public void SetAdsEnabled(bool enabled)
    {
		configs.adsEnabled = enabled;
    }

    public bool GetAdsEnabled()
    {
        return configs.adsEnabled;
    }

    //-----------------------------TOGGLE VALUE WITH MASTERY LVL - IMPORTANT ---------------------------------------\\

	public float GetCostMultiplier()
	{
		return configs.cafeClassOrderPriceMultiplier[data.cafeClass];
	}

    //--------------------------------GENERAL DATA---------------------------------------------------------\\

    public bool IsHouseBuilt()
    {
        if (GetHouseUpgratesLoaded())
        {
            foreach (var upgrade in data.houseUpgrades)
            {
                if (!upgrade)
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    public int HouseUpgradesCount {
        get {
            return data.houseUpgrades.Where(x => x == true).Count();
        }
    }

    public bool IsSomethingBuilt(){
        if (GetHouseUpgratesLoaded()) {
            
            foreach (var upgrade in data.houseUpgrades)
            {
                if (upgrade)
                {
                    return true;
                }
            }
            return false;
        }
        return false;
    }

    public bool IfGameComplete()
    {
        return data.money >= configs.totalCashToComplete && IsHouseBuilt() && data.availbleItems.machines.Count == (configs.shopItemObjects.Count + 1);
    }

    public int GetFinalMoneyTarget() {
        return configs.totalCashToComplete;
    }
    //----------------------------------TUTORIALS----------------------------------\\

    public void CheckIfTutorComplete(){
        TutorialManager.tutorialMode = false;
		foreach(bool state in data.tutorialComplete){
			if(state == false){
				TutorialManager.tutorialMode = true;
				break;
			}


		}
	}

	public DayStatsData GetLastDayStats(){
        return new DayStatsData((uint)data.dayMoney, (uint)data.dayTip,(byte)GetAverageMood(),(byte)data.dayServedCustomers,(byte)data.dayTotalCustomers);
	}

	MoodType GetAverageMood(){
        return (MoodType) data.dayAverageMood;
	}

	public List<TutorialBlock> GetTutorials(){
		return configs.tutorials;
	}

	public bool IsTutorialBlockComplete(int i){
		return data.tutorialComplete[i];
	}

	public int GetNextTutor(){
		for (int i = 0; i < data.tutorialComplete.Count; i++)
		{
			if(!data.tutorialComplete[i])
                return i;
		}
		return 0;
	}

	public void CompleteTutorial(){

        data.tutorialComplete[GetNextTutor()] = true;
        if (AllTutorialsCompleted())
        {
            DevToDev.Analytics.Tutorial(-2);
        }

	}

	public bool AllTutorialsCompleted(){
		return data.tutorialComplete.ToArray().Where(x => x == true).Count() == data.tutorialComplete.Count;
	}

	public void SaveData(){
		dataFile.SaveData(data);
	}

	public List<CustomerObject> GetAllCustomers(){
		return configs.allCustomers;
	}



	public float GetCafeClassMultiplier(){
		return configs.cafeClassMultiplier[data.cafeClass];
	}

	public List<ShopItemObject> GetShopItemObjects(){
		return configs.shopItemObjects;
	}

    public VolumeOptionsData GetVolumeOptions() {
        return data.volumeOptions;
    }

    uint GetEarnedTips()
    {
        var t= data.tip;
        for (int i = 0; i < data.qualification; i++)
        {
            t -= configs.qualifications[i];
        }
        return (uint)t;
    }
    public List<ScoreInfo> GetHighScores()
    {
       return data.Scores.OrderBy(t => t.DaysCount).ToList();
    }
    public CafeStatsData GetCafeStats() {
        int machinesCount = GetAvailibleMachinesCount();
        machinesCount = machinesCount > 1 ? machinesCount : 0;
        return new CafeStatsData((uint)data.days, (uint)data.money, (byte)machinesCount, (byte)GetAllMachinesCount(), 
                                 (byte)(data.qualification - 1), (byte)(configs.qualifications.Count - 1),
                                 GetEarnedTips(), 
                                 (uint)((data.qualification < configs.qualifications.Count) ? configs.qualifications[data.qualification] : 0),
                                 data.mainMood);
    }

    public CafeStatsData lastShowedStats { get; set; }

    public void UpdateQualification()
	{
		var t = data.tip;
		if (data.qualification<configs.qualifications.Count) 
		{
			for (int i=0; i<data.qualification; ++i)
			{
				t -= configs.qualifications[i];
			}
			if ( t >= configs.qualifications[data.qualification]) 
			{
				data.qualification++;
				t = data.tip;
				for (int i=0; i<data.qualification && i<configs.qualifications.Count; ++i)
				{
					t -= configs.qualifications[i];
				}
			}
		}
	}

	public bool CheckIfAvailible(MachineType machine){
		if(data.availbleItems.machines.Contains(machine))
			return true;
		return false;
	}

	public bool CheckPossibilityToBuy(ShopItemObject item){
		if(item.price <= data.money && item.masteryLevel < data.qualification)
			return true;
		return false;
	}

	void AddFoodType(ShopItemObject item){
		switch(item.food){
		case FoodType.Coffee:
			data.availbleItems.coffee.Add((CoffeeType)item.indexType);
			break;
		case FoodType.Cream:
			data.availbleItems.cream.Add((CreamType)item.indexType);
			break;
		case FoodType.IceCream:
			data.availbleItems.iceCream.Add((IceCreamType)item.indexType);
			break;
		case FoodType.Popcorn:
			data.availbleItems.popcorn.Add((PopcornType)item.indexType);
			break;
		case FoodType.Soda:
			data.availbleItems.soda.Add((SodaType)item.indexType);
			break;
		}
	}
	void UpdateCafeClass(){
		data.cafeClass++;
	}

	public void UpdateData(int dayMoney, int dayTip, int dayAverageMood, int dayTotalCustomers, int dayServedCustomers, float moodPerDay){
		data.days++;
		data.dayMoney = dayMoney;
		data.dayTip = dayTip;
		data.dayAverageMood = dayAverageMood;
		data.dayTotalCustomers = dayTotalCustomers;
		data.dayServedCustomers = dayServedCustomers;
		
		if ((DialogueManager.dialogueComplete[6]) && ((IsSomethingBuilt()) || (!GetPossibleUpgrade()))) {
			SetMood(data.mainMood + moodPerDay);
		}
		else {
			SetMood(data.mainMood);
		}
		data.money += data.dayMoney + data.dayTip;
		data.tip += data.dayTip;
		UpdateQualification();
		dataFile.SaveData(data);
	}

    public void UpdateData(int upgradeCost, float moodPerUp, bool[] houseUps, int minCostUpgrade)
    {
        data.money -= upgradeCost;
        data.houseUpgrades = houseUps;
        data.minCostUpgrade = minCostUpgrade;
        SetMood(data.mainMood + moodPerUp);
        dataFile.SaveData(data);
    }

	public int GetMoney(){
		return data.money;
	}

	public int GetTip(){
		return data.tip;
	}

	public int GetDayTime(){
		return data.dayTime;
	}

	public AvailbleItems GetAvailbleItems(){
		return data.availbleItems;
	}

	public List<MachineType> GetAvailbleMachines(){
		return data.availbleItems.machines;
	}

    public bool[] GetHouseUpgrades() {
        return data.houseUpgrades;
    }

    public bool GetHouseUpgratesLoaded() {
        if (data.houseUpgrades.Length > 0) {
            return true;
        }
        return false;
    }

    public bool GetPossibleUpgrade() {
        if (GetHouseUpgratesLoaded() ) {
            return data.money > data.minCostUpgrade;
        }
        else {
            return (data.money >= 250);
        }
        
    }

    public int CafeStatusMaxCount {
        get {
            return 5;
    }
    }

    public int GetCafeStarClass()
    {
        return CafeStatusMaxCount * data.availbleItems.machines.Count / GetAllMachinesCount();
    }

    public void SetMood(float mood){
        if (IsHouseBuilt())
        {
            data.mainMood = Mathf.Clamp(1, 0.0f, 1);
        }
        else
        {
            data.mainMood = Mathf.Clamp(mood, 0.0f, 1);
        }
		
	}

	public float GetMood()
	{
		return data.mainMood;
	}

	public int GetQualification(){
		return data.qualification-1;
	}

	public int GetTotalDays(){
		return data.days;
	}

	public int GetAvailibleMachinesCount(){
		return data.availbleItems.machines.Count;
	}

	public int GetAllMachinesCount(){
		_cashedMachinesCount = (_cashedMachinesCount<0) ? Enum.GetNames(typeof(MachineType)).Length : _cashedMachinesCount;
		return _cashedMachinesCount;
	}


    public CreamType GetRandomCreamType()
    {
        try
        {
            return data.availbleItems.cream[UnityEngine.Random.Range(0, data.availbleItems.cream.Count)];
        }

        catch
        {
            throw new NullReferenceException();
        }
    }

    public bool CanBuyAnyMachine(){
		foreach(ShopItemObject item in GetShopItemObjects()){
			if(!CheckIfAvailible(item.machineType) && CheckPossibilityToBuy(item))
				return true;
		}
		return false;
	}

	public List<FoodToBoost> GetFoodBoost(){
		List<FoodToBoost> boosts = new List<FoodToBoost>();
        foreach(ShopItemObject item in data.lastBoughtAutomats){
			boosts.Add(new FoodToBoost() { 
				food =  item.food,
				type =  item.indexType
			});
		}
		return boosts;
	}

    void CompleteGame () {
        Outro();
        data.Scores.Add(new ScoreInfo(DateTime.Today, data.days));
        dataFile.SaveData(data);
        ResetProfile();
    }

    //--------------------------------TRANSITION TO THE SCENES---------------------------------------------------------\\

    public void PlayGame () {
		CheckIfTutorComplete();
        LoadScene(cafeSceneName);
    }

	public void BiuldHouse() {
        LoadScene(houseSceneName);
	}

	public static void MainMenu () {
        
        LoadScene(mainMenuSceneName);
    }

    public void Intro () {
        
        LoadScene(introSceneName);
    }

	public void Outro () {
        LoadScene(outroSceneName);
    }

    //--------------------------------DIALOGUE MANAGEMENT---------------------------------------------------------\\


	void DialogueDisplay_OnDialogueComplete()
	{
		data.dialogueComplete=new List<bool>(DialogueManager.dialogueComplete);
		dataFile.SaveData(data);
		if(IfGameComplete())
		{
			CompleteGame();
		}
	}

    //--------------------------------OTHER---------------------------------------------------------\\

    public void Purchase(ShopItemObject item) {
		data.lastBoughtAutomats.Add(item);
        data.availbleItems.machines.Add(item.machineType);
		data.availbleItems.food.Add(item.food);
        AddFoodType(item);
        data.money -= item.price;
        UpdateCafeClass();
        dataFile.SaveData(data);
		SoundManager.instance.PlaySound ("sounds/menu/purchase", false, 1.5f);
    }

    public void GoToMainManu(){
        LoadScene(mainMenuSceneName);
    }

    public bool IsReturnFromGameplay(){
        var previousScene = UnityEngine.PlayerPrefs.GetString("PreviousScene");
        return previousScene == cafeSceneName || previousScene == houseSceneName;
    }

	public bool IsReturnFromOutro() {
		var previousScene = UnityEngine.PlayerPrefs.GetString("PreviousScene");
		return previousScene == outroSceneName;
	}

    public void Quit()
    {
	#if UNITY_EDITOR
		UnityEditor.EditorApplication.isPlaying = false;
	#else
        Debug.Log("Application.Quit();");
		Application.Quit();
	#endif
    }

	public void ClickSound(){
		SoundManager.instance.PlaySound ("sounds/menu/button_click", false, 1.5f);
	}



    public void EnableButtonsOnScene(bool mode) {
		GameObject[] gameObjects = GameObject.FindObjectsOfType<GameObject>();
		foreach (var item in gameObjects)
        {
			if (item.GetComponent<UnityEngine.UI.Button>())
            {
				item.GetComponent<UnityEngine.UI.Button>().interactable = mode;
            }
        }
    }

    public void OnDestroy() {
        PlayerPrefs.SetString("PreviousScene", string.Empty);
    }
}
