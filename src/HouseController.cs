/*
 * Runs the house-building screen: it reads each upgrade's cost and prerequisite names from the
 * "upgrades" XML resource, merges saved built flags from the global game controller, and offers up
 * to three buttons for upgrades whose prerequisites are built. ClickBuildButton charges money,
 * fades in the new part, raises mood and saves the flags; FixedUpdate then waits for the effects
 * and either starts the balloons for a complete house or shows dialogue 14, and
 * DialogueDisplay_OnDialogueComplete brings the buttons back. The firstPass flag ties the button
 * hint particles, the locked exit and the character phrases to whether anything has been built.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HouseController : MonoBehaviour
{
    public DialogueDisplay dialog;
    private bool isDialogue;

    private System.Xml.XmlDocument upgradeXml;
    private System.Xml.XmlNode curNode;
    private int curCost;
    /// <summary>
    /// Scratch list collected per XML node in Init; it is replaced with a new list after each
    /// assignment, so every upgrade keeps its own prerequisite list.
    /// </summary>
    public List<string> buildReqCur;
    /// <summary>
    /// Built flags in the order of the XML root's children; UpdateUpgraded rewrites it by
    /// enumerating isUpgraded, whose keys were added in that same order.
    /// </summary>
    public bool[] houseUps;
    public List<string> avalibleUpgrades;
    public List<GameObject> allButtons;
    public GameObject[] buildButtons;
    private Dictionary<string, List<string>> buildReq = new Dictionary<string, List<string>>();
    private Dictionary<string, int> upgradeCost = new Dictionary<string, int>();
    public Dictionary<string, bool> isUpgraded = new Dictionary<string, bool>();
    private Color buttonsColor;

    /// <summary>
    /// Number of upgrades currently marked built; ClickBuildButton uses a count of 1 to detect the
    /// first purchase.
    /// </summary>
    private int UpgradesCount =>
        isUpgraded.Values.ToList().FindAll(x => x == true).Count;

    private bool buttonShown;
    /// <summary>
    /// Set by BuildUpgrade and cleared by FixedUpdate, so the completion check runs once per
    /// purchase.
    /// </summary>
    private bool needCheck;
    /// <summary>
    /// True while the tutorial build is pending: it keeps the exit button locked, selects the first
    /// build phrase and drives the button particle hints.
    /// </summary>
    private bool firstPass;

    private const string nodeFirst = "build/worker_upgrade_list";
    private const string nodeSecond = "build/worker_something_else";
    private const string nodeMood = "start_game/mood_{0}";

    public House house;
    public TMP_Text moneyText;
    public int money = 15000;
    public Ballons ballons;
    public ParticleSystem particleSystem;
    public Button exitButton;
    public UIProgressBarBase moodProgressBar;
    public TMP_Text moodText;
    public Gradient gradient;

    public float mood = 0.5f;
    /// <summary>
    /// Mood added per purchase after the first; the first purchase raises mood straight to 1.
    /// </summary>
    private float moodPerUp = 0.1f;

    public const string MONEY_FMT = "${0}";

    private void Start()
    {
        // Texts are loaded before RefreshButtons reads button labels through XmlManager.GetText.
        XmlManager.ForceLoad();
        Init();
        RefreshButtons();
        RefreshTexts();
        RefreshMoodBar();
        // Equal start and end with zero time make MoodChange paint the bar, its gradient colour
        // and the mood text once, without animating.
        StartCoroutine(MoodChange(GlobalGameController.instance.GetMood(),
            GlobalGameController.instance.GetMood(), 0f));
        SoundManager.instance.PlaySound("music/menu_building", true);
    }

    private void Init()
    {
        TextAsset txt = Resources.Load<TextAsset>("upgrades");

        upgradeXml = new System.Xml.XmlDocument();
        upgradeXml.LoadXml(txt.text);
        System.Xml.XmlNode root = upgradeXml.SelectSingleNode("upgrades");
        bool houseUpsLoaded;
        // Any exception here is treated as nothing having been saved.
        try
        {
            houseUpsLoaded = GlobalGameController.instance.GetHouseUpgratesLoaded();
        }
        catch
        {
            houseUpsLoaded = false;
        }

        if (houseUpsLoaded)
        {
            houseUps = GlobalGameController.instance.GetHouseUpgrades();
        }

        if (root.HasChildNodes)
        {
            if (!houseUpsLoaded)
                houseUps = new bool[root.ChildNodes.Count];
            for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                curNode = root.ChildNodes[i];
                int.TryParse(curNode.Attributes["cost"].Value, out curCost);
                upgradeCost[curNode.Name] = curCost;
                isUpgraded[curNode.Name] = houseUps[i];
                if (curNode.HasChildNodes)
                {
                    // Each child element's name is the name of an upgrade that must be built
                    // first.
                    foreach (System.Xml.XmlNode child in curNode)
                    {
                        buildReqCur.Add(child.Name);
                    }
                }

                buildReq[curNode.Name] = buildReqCur;
                buildReqCur = new List<string>();
            }

            // On the first visit the new all-false flags are saved, with 250 in the argument where
            // later calls pass MinCostUpgrade(); a failure is ignored.
            if (!houseUpsLoaded)
            {
                try
                {
                    GlobalGameController.instance.UpdateData(0, 0,
                        houseUps, 250);
                }
                catch
                {
                }
            }
        }


        // Parts already built appear at once, through a zero-second fade to full opacity.
        foreach (var upgrade in isUpgraded)
        {
            if (upgrade.Value)
            {
                house.upgrades[upgrade.Key.ToString()]
                        .GetComponent<AnimationTypes>()
                        .Fade(1, 1, 0f, 0f);
            }
        }

        // The first build button's colour is kept as the base colour that fades and the red or
        // green flashes return to.
        buttonsColor = buildButtons[0].GetComponent<Image>().color;

        if (HouseComplete())
        {
            dialog.stateLeftCharacter.isVisible = false;
        }

        dialog.Init();

        // When neither dialogue 8 nor dialogue 13 is complete, the buttons are hidden instantly
        // until a dialogue ends, and the next build counts as the tutorial build.
        if (!DialogueManager.dialogueComplete[8] 
            && !DialogueManager.dialogueComplete[13])
        {
            ButtonsShow(false, 0);
            isDialogue = true;
            firstPass = true;
        }

        DialogueManager.HouseBuildInit(dialog);
        DialogueDisplay.OnDialogueComplete += 
          DialogueDisplay_OnDialogueComplete;
    }

    private void DialogueDisplay_OnDialogueComplete()
    {
        // After any dialogue, unless the house is complete, both characters return to Stand with a
        // phrase chosen by firstPass; the buttons always fade back in over half a second.
        if (!HouseComplete())
        {
            DialogInitState(PoseState.Stand, firstPass);
            isDialogue = false;
        }

        ButtonsShow(true, 0.5f);
    }

    private void DialogInitState(PoseState state, bool first = false)
    {
        dialog.stateLeftCharacter.pose = state;
        dialog.stateRightCharacter.pose = state;

        // Look silences both characters; Stand lets only the left one speak, using the first build
        // phrase and starting particle hints on affordable buttons while firstPass holds, else the
        // second phrase.
        if (state == PoseState.Look)
        {
            dialog.stateLeftCharacter.isTalking = false;
            dialog.stateRightCharacter.isTalking = false;
        }
        else if (state == PoseState.Stand)
        {
            dialog.stateLeftCharacter.isTalking = true;

            if (firstPass)
            {
                dialog.stateLeftCharacter.phrase = nodeFirst;
                BuildButtonTutorFx(false);
            }
            else
            {
                dialog.stateLeftCharacter.phrase = nodeSecond;
            }

            dialog.stateRightCharacter.isTalking = false;
        }

        dialog.Init();
    }

    private void AvailableUpgrades()
    {
        // An upgrade is offered when it is not built and every prerequisite named for it is built;
        // the list keeps buildReq's key order, which decides which three get buttons.
        avalibleUpgrades.Clear();
        foreach (var key in buildReq.Keys)
        {
            bool isAvalible = true;
            foreach (var upg in buildReq[key])
            {
                if (!isUpgraded[upg])
                {
                    isAvalible = false;
                }
            }

            if (isAvalible && !isUpgraded[key])
            {
                avalibleUpgrades.Add(key);
            }
        }
    }

    /// <summary>
    /// Cheapest price among the first three available upgrades, the ones that have buttons; 0 when
    /// nothing is left. Example: costs 300, 150, 500, 90 give 150. The list is rebuilt first, so an
    /// upgrade just bought is left out and the ones it unlocks are counted.
    /// </summary>
    private int MinCostUpgrade()
    {
        AvailableUpgrades();
        if (avalibleUpgrades.Count == 0)
            return 0;

        List<int> avaliblePrices = new List<int>();

        for (int i = 0; i <= 2; i++)
        {
            if (avalibleUpgrades.Count > i)
            {
                avaliblePrices.Add(upgradeCost[avalibleUpgrades[i]]);
            }
        }

        return avaliblePrices.Min();
    }

    private void RefreshButtons()
    {
        AvailableUpgrades();
        // Slots 0 to 2 take the first three available upgrades in order; for example, with two
        // available, buttons 0 and 1 show name and price and button 2 is hidden.
        for (int i = 0; i <= 2; i++)
        {
            if (avalibleUpgrades.Count > i)
            {
                buildButtons[i].SetActive(true);
                buildButtons[i].GetComponentInChildren<TMP_Text>().text =
                    XmlManager.GetText("build/worker_build_" +
                                       avalibleUpgrades[i]) +
                    " (<color=#00BB00>$</color>" + "<color=#66DD66>" +
                    upgradeCost[avalibleUpgrades[i]] + "</color>" + ")";
            }
            else
            {
                buildButtons[i].SetActive(false);
            }
        }

        // If nothing is built yet once dialogue 8 is complete, the screen goes back to the
        // tutorial state: exit locked and hint particles on affordable buttons.
        if (!BuildSomething() && DialogueManager.dialogueComplete[8])
        {
            firstPass = true;
            exitButton.interactable = false;
            BuildButtonTutorFx(false);
        }
    }

    private void RefreshTexts()
    {
        try
        {
            // The global controller's money is shown when it can be read; any exception falls back
            // to the local money field.
            moneyText.text =
                string.Format(MONEY_FMT, GlobalGameController.instance.GetMoney());
        }
        catch
        {
            moneyText.text = string.Format(MONEY_FMT, money);
        }
    }

    private void RefreshMoodBar()
    {
        try
        {
            // Same fallback as RefreshTexts: the local mood, clamped to 0..1, is used when the
            // global mood can't be read.
            moodProgressBar.SetProgress(
                GlobalGameController.instance.GetMood());
        }
        catch
        {
            moodProgressBar.SetProgress(Mathf.Clamp(mood, 0, 1));
        }
    }

    private void UpdateUpgraded()
    {
        int i = 0;
        foreach (KeyValuePair<string, bool> up in isUpgraded)
        {
            houseUps[i] = isUpgraded[up.Key];
            ++i;
        }
    }

    private void BuildUpgrade(string name)
    {
        // The new part fades in over 3 seconds; needCheck then makes FixedUpdate react once the
        // particle effect has stopped.
        house.upgrades[name].GetComponent<AnimationTypes>().Fade(0, 1, 3f, 0f);
        particleSystem.Play();
        SoundManager.instance.PlaySound("sounds/menu/house_upgrade");
        isUpgraded[name] = true;
        needCheck = true;

        // The first build ends firstPass and stops every hint particle.
        if (firstPass)
        {
            firstPass = false;
            BuildButtonTutorFx(true);
        }

        DialogInitState(PoseState.Look);
    }

    private void ButtonsEnabled(bool enable)
    {
        foreach (var butt in buildButtons)
        {
            butt.GetComponent<Button>().interactable = enable;
        }

        if (firstPass)
        {
            exitButton.interactable = false;
        }
        else
        {
            exitButton.interactable = enable;
        }
    }

    private void ButtonsShow(bool show, float time, GameObject delayed = null)
    {
        buttonShown = show;
        foreach (GameObject butt in allButtons)
        {
            foreach (var gr in butt.GetComponentsInChildren<AnimationTypes>())
            {
                // Graphics under the pressed button start their fade 2 seconds late, so it stays
                // visible while the others fade.
                var delay = delayed && gr.transform.IsChildOf(delayed.transform) ? 2f : 0f;
                if (show)
                {
                    if (gr.GetComponent<Image>())
                    {
                        gr.GetComponent<Image>().color = buttonsColor;
                        gr.Fade(0, buttonsColor.a, time, delay);
                    }
                    else
                    {
                        gr.Fade(0, 1, time, delay);
                    }
                }
                else
                {
                    if (gr.GetComponent<Image>())
                    {
                        gr.Fade(buttonsColor.a, 0, time, delay);
                    }
                    else
                    {
                        gr.Fade(1, 0, time, delay);
                    }
                }
            }
        }

        // Showing disables input, refreshes labels and re-enables input only after the fade time,
        // so no click lands mid-fade; hiding disables input at once.
        if (show)
        {
            ButtonsEnabled(false);
            RefreshButtons();
            StartCoroutine(ButtonsEnabledAfter(show, time));
        }
        else
        {
            ButtonsEnabled(show);
        }
    }

    IEnumerator ButtonsEnabledAfter(bool enabled, float time)
    {
        yield return new WaitForSeconds(time);
        ButtonsEnabled(enabled);
    }

    public void ClickBuildButton(int button)
    {
        try
        {
            // The button index selects the same entry of avalibleUpgrades that RefreshButtons put
            // on that button.
            if (GlobalGameController.instance.GetMoney() >=
                upgradeCost[avalibleUpgrades[button]])
            {
                buildButtons[button].GetComponent<Image>().color =
                    new Vector4(0, 1, 0, 1);
                ButtonsShow(false, 0.5f, buildButtons[button]);
                // BuildUpgrade marks the upgrade built before UpdateUpgraded copies the flags into
                // houseUps, so the saved array includes it.
                BuildUpgrade(avalibleUpgrades[button]);
                UpdateUpgraded();

                // The first purchase moves mood to 1 and saves the difference, e.g. mood 0.3 gives
                // 0.7; later ones add 0.1, and MoodChange clamps the bar, so 0.95 shows as 1.
                if (UpgradesCount == 1)
                {
                    StartCoroutine(MoodChange(
                        GlobalGameController.instance.GetMood(),
                        1f, 0.5f));
                    // Arguments run left to right, so the purchased upgrade's price is read before
                    // MinCostUpgrade rebuilds avalibleUpgrades without it.
                    GlobalGameController.instance.UpdateData(
                        upgradeCost[avalibleUpgrades[button]],
                      1f - GlobalGameController.instance.GetMood(),
                                        houseUps, MinCostUpgrade());
                }
                else
                {
                    StartCoroutine(MoodChange(
                        GlobalGameController.instance.GetMood(),
                        GlobalGameController.instance.GetMood() + moodPerUp, 0.5f));
                    GlobalGameController.instance.UpdateData(
                        upgradeCost[avalibleUpgrades[button]],
                        moodPerUp, houseUps, MinCostUpgrade());
                }

                RefreshTexts();
                SoundManager.instance.PlaySound("sounds/menu/purchase");
            }
            else
            {
                // Too little money flashes the button red back to its base colour over 0.6
                // seconds; nothing is charged.
                buildButtons[button].GetComponent<AnimationTypes>()
                    .Color(new Vector4(1, 0.2f, 0.2f, 1), buttonsColor, 0.6f);
                SoundManager.instance.PlaySound("sounds/menu/house_no_money");
                Debug.Log("NOT ENOUGH MONEY!");
            }
        }
        // The offline path is only for a scene run without the global controller; any other
        // exception is not caught, so a purchase is never made twice.
        catch (System.Exception) when (!GlobalGameController.instance)
        {
            if (money >= upgradeCost[avalibleUpgrades[button]])
            {
                buildButtons[button].GetComponent<AnimationTypes>()
                    .Color(new Vector4(0, 1, 0, 1), buttonsColor, 0.6f);
                // This path keeps money and mood in the local fields; mood is not clamped here,
                // only in MoodChange and RefreshMoodBar.
                money -= upgradeCost[avalibleUpgrades[button]];
                StartCoroutine(MoodChange(mood, mood + moodPerUp, 0.5f));
                mood += moodPerUp;
                ButtonsShow(false, 0.5f, buildButtons[button]);
                BuildUpgrade(avalibleUpgrades[button]);
                UpdateUpgraded();
                RefreshTexts();
            }
            else
            {
                buildButtons[button].GetComponent<AnimationTypes>()
                    .Color(new Vector4(1, 0.2f, 0.2f, 1), buttonsColor, 0.6f);
                SoundManager.instance.PlaySound("sounds/menu/house_no_money");
                Debug.Log("NOT ENOUGH MONEY!");
            }
        }
    }

    private void BuildButtonTutorFx(bool disableAll = false)
    {
        // Only the button slots that show an available upgrade; the others are hidden.
        for (int i = 0; i <= buildButtons.Length - 1 && i < avalibleUpgrades.Count; i++)
        {
            // Affordable upgrades get a playing hint effect and others a stopped one; disableAll
            // stops every effect after that choice.
            if (GlobalGameController.instance.GetMoney() >=
                upgradeCost[avalibleUpgrades[i]])
            {
                buildButtons[i].GetComponentInChildren<ParticleSystem>()
                               .Play();
            }
            else
            {
                buildButtons[i].GetComponentInChildren<ParticleSystem>()
                               .Stop();
            }

            if (disableAll)
            {
                buildButtons[i].GetComponentInChildren<ParticleSystem>()
                               .Stop();
            }
        }
    }

    IEnumerator MoodChange(float start, float end, float time)
    {
        start = Mathf.Clamp01(start);
        end = Mathf.Clamp01(end);
        float newTime = 0f;
        float newMood = start;
        while (true)
        {
            // Mathf.Lerp clamps its fraction, so once time has passed newMood equals end exactly
            // and this branch sets the final value, gradient colour and text.
            if (time <= 0f || newMood == end)
            {
                moodProgressBar.SetProgress(Mathf.Clamp01(end));
                moodProgressBar.GetComponent<UIProgressBarSimple>()
                               ._targetImage.color = gradient.Evaluate(Mathf.Clamp01(end));
                MoodText(end);
                break;
            }

            // Progress advances by the fixed time step once per physics step; for example a
            // 0.5-second change with a 0.02-second step takes 25 steps.
            newTime += Time.fixedDeltaTime;
            newMood = Mathf.Lerp(start, end, newTime / time);
            moodProgressBar.SetProgress(Mathf.Clamp(newMood, 0f, 1f));
            moodProgressBar.GetComponent<UIProgressBarSimple>()
                           ._targetImage.color = Color.Lerp(gradient.Evaluate(start),
                           gradient.Evaluate(end),
                           newTime / time);
            yield return new WaitForFixedUpdate();
        }
    }

    private void MoodText(float mood)
    {

        // Mood times 5 is rounded to a level and 5 is folded into 4, giving keys mood_0 to mood_4;
        // Mathf.Round rounds halves to even, so 0.5 gives 2.5 and level 2, and 0.9 gives level 4.
        byte lvl = (byte)Mathf.Round(mood * 5);
        string resKey = string.Format(nodeMood, lvl < 5 ? lvl : 4);
        moodText.text = XmlManager.GetText(resKey);
    }

    public void ClickExit()
    {
        // Saves flags and the cheapest remaining price when leaving.
        GlobalGameController.instance
                            .UpdateData(0, 0, houseUps, MinCostUpgrade());
        GlobalGameController.MainMenu();
    }

    bool HouseComplete()
    {
        // An empty dictionary counts as complete.
        foreach (var upg in isUpgraded)
        {
            if (!upg.Value)
            {
                return false;
            }
        }

        return (true);
    }

    bool BuildSomething()
    {
        foreach (var upg in isUpgraded)
        {
            if (upg.Value)
            {
                return (true);
            }
        }

        return (false);
    }

    private void FixedUpdate()
    {
        // Runs once per purchase, after the build particles stop, the buttons are hidden and no
        // dialogue is running; only DialogueDisplay_OnDialogueComplete shows the buttons again
        // afterwards.
        if (particleSystem.isStopped && !buttonShown && !isDialogue && needCheck)
        {
            if (HouseComplete())
            {
                ballons.BallonsStart();
                SoundManager.instance.PlaySound("sounds/menu/house_complete");
                Debug.Log("CONGRATZ !! House is Complete!");
            }
            else
            {
                dialog.ShowDialogue(14);
            }

            needCheck = false;
        }
    }

    private void OnDestroy()
    {
        // Unsubscribes from the static event so this destroyed object isn't called.
        DialogueDisplay.OnDialogueComplete -= 
          DialogueDisplay_OnDialogueComplete;
    }
}
