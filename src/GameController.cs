/*
 * Runs one day of the cafe scene. Awake claims the static Instance and copies the day length,
 * available items, booster foods and customer pool from GlobalGameController; if that read throws,
 * it falls back to built-in defaults. Start lays out the furniture, wires TapController and the
 * static event handlers, then either enables the Tutorial component or calls StartLevel.
 * StartLevel starts a repeating spawn coroutine while Update counts dayTime down, and order and
 * bin events change money, tip and moneyThrown. Once time is out and no customers remain,
 * CheckLevelComplete saves the results a single time and opens the day stats window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Booster foods still to hand out. After the first day, PushCustomer pops one per spawned
    /// customer until the stack is empty.
    /// </summary>
    Stack<FoodToBoost> foodToBoostList;
    [SerializeField]
    private List<Machine> machines;
    public static readonly string mainMenuSceneName = "MainMenu";
    public ResourceConfig resourceConfig;
    public static GameController Instance { get; private set; }
    public Clock clock;
    public CustomerZone customerZone;
    public Customer customerPrefab;
    public List<CustomerObject> customerInfo;

    public int customerCount;
    [SerializeField]
    private float customerWaitMinTime;
    /// <summary>
    /// Returns the minimum unchanged, so every spawn after the first waits exactly
    /// customerWaitMinTime seconds.
    /// </summary>
    private float CustomerWaitTime => customerWaitMinTime;

    public int money;
    public int tip;

    /// <summary>
    /// Running total of prices of items dropped in the bin. It is subtracted from the displayed
    /// total and from the money passed to SaveData.
    /// </summary>
    private int moneyThrown;
    private int moneyTotal;

    public TMP_Text moneyText;
    public const string MONEY_FMT = "${0}";

    public float dayTime;

    private static bool _isPaused;

    public AvailbleItems availbleItems = new AvailbleItems();

    public float moodPerDay = -0.05f;

    
    private GlobalGameController globalGameController;

    /// <summary>
    /// The setter also sets Time.timeScale to 0 or 1, which freezes Update's deltaTime countdown
    /// and the scaled WaitForSeconds in the spawn coroutine. The field is static, so it outlives
    /// the scene; CompleteLevel sets it back to false.
    /// </summary>
    public static bool IsPaused
    {
        get => _isPaused;
        set
        {
            _isPaused = value;
            Time.timeScale = value ? 0 : 1;
        }
    }

    /// <summary>
    /// Update keeps calling CheckLevelComplete every frame once time is out, so this flag makes
    /// completion run only once.
    /// </summary>
    private bool levelCompleted;

    /// <summary>
    /// Picks a random entry and recurses until the pick is neither already in the zone nor the last
    /// customer. customerInfo must be non-empty, because Random.Range(0, 0) returns 0 and indexing
    /// an empty list throws.
    /// </summary>
    private CustomerObject TakeCustomer()
    {
        var customer = customerInfo[Random.Range(0, customerInfo.Count)];
        if (customerZone.HasSameCustomer(customer.name) || customerZone.IsLastCustomer(customer.name))
        {
            return TakeCustomer();
        }

        return customer;
    }

    /// <summary>
    /// The prefab is instantiated and the customer info chosen before the try, so the catch reuses
    /// both. If any GlobalGameController read throws, the customer gets mood 1 and cost multiplier
    /// 2.
    /// </summary>
    private void PushCustomer()
    {
        var customer = Instantiate(customerPrefab);
        var info = TakeCustomer();
        try
        {
            // On day 1, customers get noMood and no booster, and the booster stack is left
            // untouched.
            if (GlobalGameController.instance.GetTotalDays() == 1)
            {
                customerZone.AddCustomer(customer, new CustomerInitParams
                {
                    customerInfo = info,
                    items = availbleItems,
                    boosterFood = null,
                    mood = globalGameController.GetMood(),
                    costMultiplier = globalGameController.GetCostMultiplier(),
                    noMood = true,
                    isTutorialCustomer = false
                });
                return;
            }
            if (foodToBoostList.Count > 0)
            {
                customerZone.AddCustomer(customer, new CustomerInitParams
                {
                    customerInfo = info,
                    items = availbleItems,
                    boosterFood = foodToBoostList.Pop(),
                    mood = globalGameController.GetMood(),
                    costMultiplier = globalGameController.GetCostMultiplier(),
                    noMood = false,
                    isTutorialCustomer = false
                });
                return;
            }
            customerZone.AddCustomer(customer, new CustomerInitParams
            {
                customerInfo = info,
                items = availbleItems,
                boosterFood = null,
                mood = globalGameController.GetMood(),
                costMultiplier = globalGameController.GetCostMultiplier(),
                noMood = false,
                isTutorialCustomer = false
            });
            
        }
        catch
        {
            customerZone.AddCustomer(customer, new CustomerInitParams
            {
                customerInfo = info,
                items = availbleItems,
                boosterFood = null,
                mood = 1f,
                costMultiplier = 2f,
                noMood = false,
                isTutorialCustomer = false
            });

        }
    }

    /// <summary>
    /// Unlike PushCustomer, this skips the repeat-customer check and has no catch, so
    /// globalGameController must already be set by Init.
    /// </summary>
    public void PushTutorialCustomer()
    {
        var customer = Instantiate(customerPrefab);

        customerZone.AddCustomer(customer, new CustomerInitParams
        {
            customerInfo = customerInfo[Random.Range(0, customerInfo.Count)],
            items = availbleItems,
            boosterFood = null,
            mood = globalGameController.GetMood(),
            costMultiplier = globalGameController.GetCostMultiplier(),
            noMood = true,
            isTutorialCustomer = true
        });
    }

    /// <summary>
    /// Destroy(this) removes only this component, not its GameObject. Init runs whichever branch
    /// was taken.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }
        Init();
    }

    /// <summary>
    /// The Stack constructor pushes items in enumeration order, so the last booster is popped
    /// first. A single booster is pushed twice so two customers receive it; for example, [Cake]
    /// becomes Cake, Cake. Zero, two or more boosters are kept as they are.
    /// </summary>
    private void SetFoodBoost()
    {
        foodToBoostList = new Stack<FoodToBoost>(globalGameController.GetFoodBoost());
        if (foodToBoostList.Count == 1)
        {
            foodToBoostList.Push(foodToBoostList.Peek());
        }
    }

    /// <summary>
    /// Any throw inside the try jumps to the catch, but steps that already ran stay applied. The
    /// catch sets a 60-second day and a fixed menu with only CakeBar listed, loads every customer
    /// asset from Resources in place of the filtered pool, and turns tutorial mode off. It does not
    /// activate machines.
    /// </summary>
    private void Init()
    {
        globalGameController = GlobalGameController.instance;
        try
        {
            SetFoodBoost();
            // dayTime is in seconds, because Update subtracts deltaTime from it; for example, 90 ×
            // 1.5 gives a 135-second day.
            dayTime = globalGameController.GetDayTime() * globalGameController.GetCafeClassMultiplier();
            availbleItems = new AvailbleItems(globalGameController.GetAvailbleItems());

            // Machines are only switched on here. Machines not in the list keep whatever active
            // state the scene gave them.
            foreach (var machine in machines)
            {
                if (availbleItems.machines.Contains(machine.machineType))
                {
                    machine.gameObject.SetActive(true);
                }
            }
            foreach (var customer in globalGameController.GetAllCustomers())
            {
                // A customer joins the pool only if an entry has probability exactly 100 and that
                // food is available. Customers without such an entry are skipped.
                var foodType = customer.probability.Find(x => x.probability == 100);
                if (foodType != null && availbleItems.food.Contains(foodType.type))
                {
                    customerInfo.Add(customer);
                }
            }
        }
        catch
        {
            dayTime = 60f;
            availbleItems.food = new List<FoodType>(new[] { FoodType.Empty, FoodType.Cake, FoodType.Coffee , FoodType.IceCream, FoodType.Soda, FoodType.Popcorn, FoodType.Candyfloss });
            availbleItems.cream = new List<CreamType>(new[] { CreamType.None, CreamType.Chocolate, CreamType.Pink, CreamType.Yellow });
            availbleItems.coffee = new List<CoffeeType>(new[] { CoffeeType.BlackCofee, CoffeeType.MilkCofee });
            availbleItems.iceCream = new List<IceCreamType>(new[] {IceCreamType.Chocolate, IceCreamType.Pink, IceCreamType.White});
            availbleItems.soda = new List<SodaType>(new[] {SodaType.Coke, SodaType.Fanta, SodaType.Sprite });
            availbleItems.popcorn = new List<PopcornType>(new[] { PopcornType.Pink, PopcornType.Yellow });
            availbleItems.machines = new List<MachineType>(new[] { MachineType.CakeBar });
            customerInfo = new List<CustomerObject>(Resources.LoadAll<CustomerObject>(GlobalGameController.customersAssetsPath));
            XmlManager.ForceLoad();
            TutorialManager.tutorialMode = false;
        }
    }

    /// <summary>
    /// Start runs after every Awake, so SetFurniture can rely on availbleItems having been filled
    /// by Init. In the tutorial branch, StartLevel is left for the Tutorial to call later.
    /// </summary>
    void Start()
    {
        SetFurniture();
        resourceConfig.Init();
        TapController.Init(customerZone, resourceConfig);

        SubscribeEvents();

        SoundManager.instance.PlaySound("music/game0", true, 3.5f);
        var tutorial = GetComponent<Tutorial>();

        if (TutorialManager.tutorialMode && TutorialManager.CanShowTutorialBlock(globalGameController.GetTutorials()))
        {
            tutorial.enabled = true;
        }
        else
        {
            // Clearing the flag here lets Update's countdown run even when tutorial mode was
            // requested but the block cannot be shown.
            TutorialManager.tutorialMode = false;
            StartLevel();
        }
    }

    /// <summary>
    /// The displayed amount is floored at zero; for example, money 10, tip 3 and thrown 20 shows
    /// $0.
    /// </summary>
    private void Bin_OnItemThrownOut(int price)
    {
        moneyThrown += price;
        moneyText.text = string.Format(MONEY_FMT, Mathf.Clamp((money + tip - moneyThrown), 0, int.MaxValue));
    }
    
    public void StartLevel()
    {
        GetComponent<Tutorial>().enabled = false;
        // The first customer arrives after customerWaitMinTime seconds, not immediately.
        StartCoroutine(AddCustomer(customerWaitMinTime));
        clock.SetTime(dayTime);
    }

    private void CustomerZone_OnCustomerLeft()
    {
        CheckLevelComplete();
    }

    /// <summary>
    /// Order payments and tips are kept apart because SaveData subtracts thrown money only from
    /// money, not from tip.
    /// </summary>
    private void CustomerZone_OnOrderComplete(int price, int tips)
    {
        money += price;
        tip += tips;

        moneyText.text = string.Format(MONEY_FMT, Mathf.Clamp(money + tip - moneyThrown, 0, int.MaxValue));
        CheckLevelComplete();
    }

    public bool HasCustomers()
    {
        return customerZone.customers.Count > 0;
    }

    /// <summary>
    /// While time remains and tutorial mode is off, this counts down. Otherwise it checks
    /// completion each frame, which only succeeds once dayTime has reached zero or below.
    /// </summary>
    void Update()
    {
        if (dayTime >= 0 && !TutorialManager.tutorialMode)
        {
            dayTime -= Time.deltaTime;
        }
        else
        {
            CheckLevelComplete();
        }
    }
    /// <summary>
    /// After the wait, this spawns only if the zone has room and time remains, then starts and
    /// waits on a new instance of itself. The chain therefore keeps running for the component's
    /// lifetime and stops spawning only through the dayTime check.
    /// </summary>
    IEnumerator AddCustomer(float time)
    {
        yield return new WaitForSeconds(time);

        if (customerZone.customers.Count < customerCount && dayTime > 0)
        {
            PushCustomer();
        }

        yield return StartCoroutine(AddCustomer(CustomerWaitTime));
    }

    /// <summary>
    /// Hides every furniture-tagged object, then reactivates pieces by name. Find returns null for
    /// a missing name, so a missing object inside the try sends control to the catch layout.
    /// </summary>
    private void SetFurniture()
    {
        var furnitures = new List<GameObject>(GameObject.FindGameObjectsWithTag("furniture"));
        foreach (var item in furnitures)
        {
            item.SetActive(false);
        }
        try
        {


            if (globalGameController.GetAvailbleMachines().Contains(MachineType.CandyflossMachine))
                furnitures.Find(x => x.name == "stick_stack").SetActive(true);
            
            // The palm is shown only when the chocolate ice cream machine is absent.
            if (!globalGameController.GetAvailbleMachines().Contains(MachineType.IceCreamMachineChocolate))
                furnitures.Find(x => x.name == "palm").SetActive(true);
          
            if (globalGameController.GetAvailbleMachines().Contains(MachineType.IceCreamMachineChocolate) ||
                globalGameController.GetAvailbleMachines().Contains(MachineType.IceCreamMachinePink) ||
                globalGameController.GetAvailbleMachines().Contains(MachineType.IceCreamMachineWhite))
                furnitures.Find(x => x.name == "shelve_ice_cream").SetActive(true);
           

        }
        catch
        {
            furnitures.Find(x => x.name == "palm").SetActive(false);
            furnitures.Find(x => x.name == "stick_stack").SetActive(true);
            furnitures.Find(x => x.name == "shelve_ice_cream").SetActive(true);

        }
       
        // shelve_cups is shared by coffee, soda and popcorn, so any one of them shows it. A
        // picture fills the spot when coffee or soda is missing.
        if (availbleItems.coffee.Count > 0)
        {
            furnitures.Find(x => x.name == "shelve_cups").SetActive(true);
            furnitures.Find(x => x.name == "cups").SetActive(true);
        }
        else
        {
            furnitures.Find(x => x.name == "picture1").SetActive(true);
        }

        if (availbleItems.soda.Count > 0)
        {
            furnitures.Find(x => x.name == "shelve_cups").SetActive(true);
            furnitures.Find(x => x.name == "glasses").SetActive(true);
        }
        else
        {
            furnitures.Find(x => x.name == "picture2").SetActive(true);
        }

        if (availbleItems.popcorn.Count > 0)
        {
            furnitures.Find(x => x.name == "shelve_cups").SetActive(true);
            furnitures.Find(x => x.name == "popcorn").SetActive(true);
        }
    }

    private void OnDestroy()
    {
        TapController.Clear();
    }


    
    /// <summary>
    /// Unsubscribing right after saving stops later order or bin events from changing totals that
    /// were already saved.
    /// </summary>
    public void CompleteLevel()
    {
        SaveData();
        UnsubscribeEvents();
        UIWindowsManager.OpenWindow<DayStatsWindowUI>();
        IsPaused = false;
        SoundManager.instance.StopSound("music/game0", 0f);
        SoundManager.instance.PlaySound("sounds/game/level_complete", false, 1.5f);

    }

    IEnumerator CompleteLevelWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        CompleteLevel();
    }

    public void UnityAds_CompleteLevel()
    {
        CompleteLevel();
    }

    /// <summary>
    /// Completion needs expired time, an empty zone and no earlier completion. When ads are on from
    /// day 3, the ad is shown and completion follows 0.5 seconds later.
    /// </summary>
    private void CheckLevelComplete()
    {
        if (dayTime <= 0 && !HasCustomers() && !levelCompleted)
        {
            levelCompleted = true;
            
            if ((globalGameController.GetAdsEnabled()) && (GlobalGameController.instance.GetTotalDays()>=3))
            {
                UnityAds.instance.ShowAd();
                StartCoroutine(CompleteLevelWithDelay(0.5f));
            }
            else
                CompleteLevel();
            
            
        }
    }

    /// <summary>
    /// Static event handlers are removed before the scene is reloaded.
    /// </summary>
    public void RestartLevel()
    {
        UnsubscribeEvents();
        globalGameController.PlayGame();
    }

    public void ExitGame()
    {
        CloseLevel();
    }
    public void CloseLevel()
    {
        UnsubscribeEvents();
        // Leaving through the menu marks the day as not complete, unlike SaveData, which marks it
        // complete.
        globalGameController.isDayComplete = false;
        globalGameController.GoToMainManu();
    }

    private void SaveData()
    {
        // Saved money is reduced by thrown items and floored at zero, while tip is saved in full;
        // for example, money 50 and thrown 60 saves 0.
        globalGameController.UpdateData(Mathf.Clamp((money-moneyThrown),0,int.MaxValue), tip, customerZone.GetAverageMood(), customerZone.GetTotalCountCustomers(), customerZone.GetServicedCustomersCount(), moodPerDay);
        globalGameController.isDayComplete = true;
    }

    #region SUBSCRIBE_EVENTS

    /// <summary>
    /// These events are static, so each exit path (CompleteLevel, RestartLevel, CloseLevel) calls
    /// UnsubscribeEvents.
    /// </summary>
    private void SubscribeEvents()
    {
        Cloud.OnOrderComplete += CustomerZone_OnOrderComplete;
        Bin.OnItemThrownOut += Bin_OnItemThrownOut;
        CustomerZone.OnCustomerLeft += CustomerZone_OnCustomerLeft;
        UnityAds.CompleteLevel += UnityAds_CompleteLevel;
    }

    private void UnsubscribeEvents()
    {
        Cloud.OnOrderComplete -= CustomerZone_OnOrderComplete;
        Bin.OnItemThrownOut -= Bin_OnItemThrownOut;
        CustomerZone.OnCustomerLeft -= CustomerZone_OnCustomerLeft;
        UnityAds.CompleteLevel -= UnityAds_CompleteLevel;
    }

    #endregion

    /// <summary>
    /// Searches the scene by the Machine tag rather than the serialized list, so only active
    /// objects are considered, and it returns null when nothing matches. Any exception, such as a
    /// tagged object without a Machine component, is rethrown as a NullReferenceException.
    /// </summary>
    public GameObject GetMachine(FoodType food, int type)
    {
        var machines = new List<GameObject>(GameObject.FindGameObjectsWithTag("Machine"));
        try
        {
            return machines.Find(x => x.GetComponent<Machine>().FoodType == food && x.GetComponent<Machine>().FoodSpec == type);
        }
        catch
        {
            throw new NullReferenceException("Something wrong with machines settings");
        }
    }
}
