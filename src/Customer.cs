/*
 * Runs one customer from arrival to departure, and defines the preference data and the customer
 * asset that drive its order. Init reads the spawn parameters, builds the order through
 * OrderConstructor and fades the sprite in. Once that fade completes, the MoodController timer
 * starts. Each delivery into the Cloud either raises the mood or, on the last item, calls Leave.
 * Leave fixes the tips and price, shows the result and schedules DestroyIn, which raises
 * OnComplete so CustomerZone can free the spot before the object is destroyed.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Customer : MonoBehaviour
{
    public delegate void Action(GameObject reporter, int price, int tips);
    /// <summary>
    /// Static, so every listener hears every customer; the reporter argument lets CustomerZone pick
    /// out its own customers.
    /// </summary>
    public static event Action OnComplete;
    private FoodToBoost foodToBoost;
    public Cloud cloud;
    public CustomerObject info;
    private OrderConstructor orderConstructor;
    private MoodController moodController;
    public string name;
    public float moodTime;
    /// <summary>
    /// Mood-percent band mapped onto tips: 0.34 or below gives a tip factor of 0, and 0.82 or above
    /// gives the full factor.
    /// </summary>
    private readonly float minMoodTip = 0.34f;
    private readonly float maxMoodTip = 0.82f;
    /// <summary>
    /// Share of a mood stage restored on each partial delivery, passed to MoodController.AddMood.
    /// </summary>
    private readonly float moodAddon = 0.2f;
    private AvailbleItems availbleItems;
    public float charactermood;
    public List<Preference> probability;
    /// <summary>
    /// Items placed in the order so far; ConstructOrder stops adding at three.
    /// </summary>
    public int orderCount;
    /// <summary>
    /// Sum of item prices from OrderConstructor; GetTips later overwrites it with the multiplied
    /// price.
    /// </summary>
    public int orderPrice;
    public int tips;
    public float multiplier;
    public float tipFactor;
    public float fadeTime;
    public CustomerZone zone;

    /// <summary>
    /// Order matters here. OrderConstructor must be initialised before ConstructOrder runs. The
    /// fade handler is subscribed before FadeCustomer, so completion of the fade-in starts the mood
    /// timer. For a noMood customer, the parameterless MoodController.Init sets the mood percent
    /// and isStopped is set.
    /// </summary>
    public void Init(CustomerInitParams customerParams, CustomerZone zone)
    {
        this.zone = zone;
        info = customerParams.customerInfo;
        availbleItems = customerParams.items;
        charactermood = customerParams.mood;
        multiplier = customerParams.costMultiplier;
        foodToBoost = customerParams.boosterFood;

        orderConstructor = GetComponent<OrderConstructor>();
        orderConstructor.Init(info, availbleItems);

        moodController = GetComponent<MoodController>();

        if (customerParams.noMood)
        {
            moodController.Init();
            moodController.isStopped = true;

        }
        GetComponent<AnimationTypes>().OnFadeComplete += Customer_OnFadeComplete;
        GetComponent<SpriteRenderer>().sprite = info.sprite;
        probability = info.probability;
        // Replaces the reference with a filtered, sorted new list, so the asset's own list object
        // is not reordered.
        probability = BalanceProbability();

        if (!customerParams.isTutorialCustomer)
            ConstructOrder();
        else
        {
            orderPrice = orderConstructor.GetTutorialOrder();
        }

        FadeCustomer(true);
        SoundManager.instance.PlaySound("sounds/game/customer_appear", false, 1.5f);
    }

    /// <summary>
    /// Cream never gets its own slot: its entry is dropped from a working copy. A boost food is
    /// ordered first and its type removed, so it is not rolled again. The remaining types are
    /// walked in falling-probability order, each rolled once. With Cake 80, Coffee 50 and Soda 30,
    /// cake is taken on rolls 0 to 79, and once three items are in, later types are not tried.
    /// </summary>
    void ConstructOrder()
    {
        List<Preference> tmplist = new List<Preference>(probability);
        tmplist.Remove(tmplist.Find(x => x.type == FoodType.Cream));

        if (foodToBoost != null)
        {
            orderPrice += orderConstructor.GetOrder(foodToBoost);
            orderCount++;
            tmplist.Remove(tmplist.Find(x => x.type == foodToBoost.food));

            foodToBoost = null;
        }

        for (int j = 0; j < tmplist.Count && orderCount < 3; j++)
        {
            if (GetItem(tmplist[j].Type, tmplist[j].Probability))
            {
                orderPrice += orderConstructor.GetOrder(tmplist[j].Type);
                orderCount++;
            }
        }
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the roll is 0 to 99 and
    /// probability acts as a percent: 100 always passes and 0 never does.
    /// </summary>
    bool GetItem(FoodType item, float probability)
    {
        int probabilityInc = UnityEngine.Random.Range(0, 100);
        return probabilityInc < probability;
    }

    /// <summary>
    /// Keeps only preferences whose food is available, with their values unchanged. It then sorts
    /// them by descending probability with a selection sort; on ties, the earlier entry stays the
    /// maximum.
    /// </summary>
    List<Preference> BalanceProbability()
    {
        List<Preference> currentList = new List<Preference>();
        float totalProbability = 0;

        foreach (Preference pref in probability)
        {
            if (availbleItems.food.Contains(pref.type))
            {
                currentList.Add(pref);
                totalProbability += pref.probability;
            }
        }

        for (int i = 0; i < currentList.Count - 1; i++)
        {
            int maxIndex = i;

            for (int j = i + 1; j < currentList.Count; j++)
            {

                if (currentList[j].probability > currentList[maxIndex].probability)
                    maxIndex = j;

            }

            Preference tmp = currentList[i];
            currentList[i] = currentList[maxIndex];
            currentList[maxIndex] = tmp;
        }

        return currentList;
    }

    /// <summary>
    /// GetTips must run before ShowResult and OnComplete, because it rescales orderPrice. The mood
    /// is read after the timer is stopped, so it reflects the mood at departure.
    /// </summary>
    public void Leave()
    {
        if (TutorialManager.tutorialMode)
        {
            TutorialManager.CompleteStep();
        }
        tips = GetTips();
        moodController.isStopped = true;
        cloud.ShowResult(orderPrice, tips, (int)GetComponent<MoodController>().mood, GetComponent<MoodController>().moodChangingMode);

        // The result stays on screen for 2.5 s before the fade-out starts.
        StartCoroutine(DestroyIn(2.50f, fadeTime));

        switch (GetComponent<MoodController>().mood)
        {
            case MoodType.Awful:
                SoundManager.instance.PlaySound("sounds/game/customer_disappear_bad", false, 1.5f);
                break;
            case MoodType.Bad:
            case MoodType.Good:
                SoundManager.instance.PlaySound("sounds/game/customer_disappear_good", false, 1.5f);
                break;
            case MoodType.Excellent:
                SoundManager.instance.PlaySound("sounds/game/customer_disappear_good", false, 1.5f);
                // Only an excellent departure turns on the particle effect.
                this.ChangeParticlesState(true);
                break;
            default:
                Debug.LogWarningFormat("Unknown {0}: '{1}'", nameof(MoodType), GetComponent<MoodController>().mood.ToString());
                break;
        }
    }

    /// <summary>
    /// OnComplete is raised after the fade-out and before Destroy, so listeners can still read this
    /// object's components and position.
    /// </summary>
    public IEnumerator DestroyIn(float time, float fadeTime)
    {
        yield return new WaitForSeconds(time);
        FadeCustomer(false);
        yield return new WaitForSeconds(fadeTime);

        if (OnComplete != null)
            OnComplete(gameObject, orderPrice, tips);

        Destroy(gameObject);
    }

    /// <summary>
    /// Worked case: a mood percent of 0.58 gives a factor of (0.58 - 0.34) / 0.48 = 0.5. A price of
    /// 20 with multiplier 1.5 becomes 30, and tips = (int)(0.5 * 0.32 * 30 + 0.5) = 5, where the +
    /// 0.5 rounds to nearest. Mood values 0 and 1 always get at least 1. In the tutorial, tips are
    /// a fixed 3 and the price is not multiplied. Calling this twice would multiply the price
    /// twice.
    /// </summary>
    int GetTips()
    {
        int tips = 0;

        if (!TutorialManager.tutorialMode)
        {
            tipFactor = Mathf.Clamp(((moodController.moodPercent - minMoodTip) / (maxMoodTip - minMoodTip)), 0f, 1f);
            orderPrice = (int)(multiplier * orderPrice);
            tips = (int)(tipFactor * 0.32f * orderPrice + 0.5f);
            if (tips == 0 && (int)GetComponent<MoodController>().mood <= 1)
                tips = 1;
        }
        else
            tips = 3;

        return tips;
    }

    /// <summary>
    /// The child named progress_ring is skipped on fade-in and hidden instantly on fade-out; every
    /// other animated child fades over fadeTime.
    /// </summary>
    void FadeCustomer(bool visible)
    {
        foreach (AnimationTypes anim in GetComponentsInChildren<AnimationTypes>())
        {
            if (visible)
            {
                if (anim.name != "progress_ring")
                {
                    anim.Fade(0f, 1f, fadeTime);
                }
            }
            else
            {
                if (anim.name == "progress_ring")
                    anim.Fade(0f, 0f, 0f);
                else
                    anim.Fade(1f, 0f, fadeTime);
            }
        }
    }

    /// <summary>
    /// Unsubscribes after the first call, so only the fade-in, not the later fade-out, starts the
    /// mood timer. The total wait is placed between the asset's min and max by charactermood.
    /// </summary>
    void Customer_OnFadeComplete()
    {

        moodController.Init(info.minWaitTime, info.maxWaitTime, charactermood);
        GetComponent<AnimationTypes>().OnFadeComplete -= Customer_OnFadeComplete;
    }

    public bool IsOrdered(FoodItem item)
    {
        return cloud.IsOrdered(item);
    }

    public bool IsOrderedOppositeCake(Cake cake)
    {
        return cloud.IsOrderedOppositeCake(cake);
    }

    /// <summary>
    /// Takes effect only while a mood stage timer is running, as MoodController.AddMood checks.
    /// </summary>
    public void AddMood()
    {
        moodController.AddMood(moodAddon);
    }

    /// <summary>
    /// Checks every customer in the zone, this one included.
    /// </summary>
    public bool CanAddCake(Cake cake)
    {
        return !zone.CustomerHasOppositeCake(cake);
    }
}

/// <summary>
/// Pairs a food type with a percent chance; the properties expose the same two fields through
/// IProbability.
/// </summary>
[Serializable]
public class Preference : IProbability<FoodType>
{
    public FoodType type;
    public float probability;

    public FoodType Type { get => type; set => type = value; }
    public float Probability { get => probability; set => probability = value; }
}


/// <summary>
/// This and the classes below repeat the same pattern for the variants of each food.
/// </summary>
[Serializable]
public class JellyPreference : IProbability<JellyType>
{
    public JellyType type;
    public float probability;

    public JellyType Type { get => type; set => type = value; }
    public float Probability { get => probability; set => probability = value; }
}

[Serializable]
public class CrackerPreference : IProbability<CrackerType>
{
    public CrackerType type;
    public float probability;

    public CrackerType Type { get => type; set => type = value; }
    public float Probability { get => probability; set => probability = value; }
}

[Serializable]
public class CreamPreference : IProbability<CreamType>
{
    public CreamType type;
    public float probability;

    public CreamType Type { get => type; set => type = value; }
    public float Probability { get => probability; set => probability = value; }
}

[Serializable]
public class CoffeePreference : IProbability<CoffeeType>
{
    public CoffeeType type;
    public float probability;

    public CoffeeType Type { get => type; set => type = value; }
    public float Probability { get => probability; set => probability = value; }
}

[Serializable]
public class IceCreamPreference : IProbability<IceCreamType>
{
    public IceCreamType type;
    public float probability;

    public IceCreamType Type { get => type; set => type = value; }
    public float Probability { get => probability; set => probability = value; }
}
[Serializable]
public class SodaPreference : IProbability<SodaType>
{
    public SodaType type;
    public float probability;

    public SodaType Type { get => type; set => type = value; }
    public float Probability { get => probability; set => probability = value; }
}

[Serializable]
public class PopcornPreference : IProbability<PopcornType>
{
    public PopcornType type;
    public float probability;

    public PopcornType Type { get => type; set => type = value; }
    public float Probability { get => probability; set => probability = value; }
}

/// <summary>
/// Asset describing one kind of customer. Every preference list starts with each variant at
/// probability 0, so nothing is ordered until values are set in the asset.
/// </summary>
[CreateAssetMenu(fileName = "New Customer", menuName = "Customer")]
public class CustomerObject : ScriptableObject
{
    /// <summary>
    /// The new modifier hides UnityEngine.Object.name, so customer code reads this serialized field
    /// rather than the asset's own name.
    /// </summary>
    public new string name;
    public float minWaitTime;
    public float maxWaitTime;
    public Sprite sprite;

    public List<JellyPreference> jellyPreferences = new List<JellyPreference>()
    {
        new JellyPreference{type=JellyType.Green},
        new JellyPreference {type=JellyType.Pink},
        new JellyPreference{type=JellyType.Red},
    };

    public List<CrackerPreference> crackerPreferences = new List<CrackerPreference>()
    {
       new CrackerPreference{type=CrackerType.Chocolate},
        new CrackerPreference{type=CrackerType.Fancy},
        new CrackerPreference{type=CrackerType.Waffle},
    };



    public List<CreamPreference> creamPreferences = new List<CreamPreference>()
    {
        new CreamPreference{type=CreamType.None},
        new CreamPreference{type =CreamType.Chocolate},
        new CreamPreference{type=CreamType.Pink},
        new CreamPreference{type=CreamType.Yellow},

    };

    public List<CoffeePreference> coffeePreferences = new List<CoffeePreference>()
    {
        new CoffeePreference{type=CoffeeType.BlackCofee},
        new CoffeePreference{type=CoffeeType.MilkCofee}
    };

    public List<IceCreamPreference> iceCreamPreferences = new List<IceCreamPreference>()
    {
        new IceCreamPreference{type=IceCreamType.Chocolate},
        new IceCreamPreference{type=IceCreamType.Pink},
        new IceCreamPreference{type=IceCreamType.White},
    };

    /// <summary>
    /// Percent chance per food type, which Customer filters and sorts before rolling.
    /// </summary>
    public List<Preference> probability = new List<Preference>() {
       new Preference{type=FoodType.Cake},
       new Preference {type=FoodType.Candyfloss},
       new Preference{type=FoodType.Coffee},
       new Preference{type=FoodType.IceCream},
       new Preference{type=FoodType.Popcorn},
       new Preference{type=FoodType.Soda}
    };

    public List<SodaPreference> sodaPreferences = new List<SodaPreference>()
    {
       new SodaPreference{type=SodaType.Coke},
       new SodaPreference{type=SodaType.Fanta},
       new SodaPreference{type=SodaType.Sprite}
    };
    public List<PopcornPreference> popcornPreferences = new List<PopcornPreference>()
    {   new PopcornPreference{type=PopcornType.Pink},
        new PopcornPreference{type=PopcornType.Yellow}
    };

}
