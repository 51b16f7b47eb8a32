/*
 * Shows the cafe's progress since the window was last opened. On open it reads the current stats
 * from GlobalGameController and compares them with lastShowedStats, falling back to the current
 * stats when there are none. It then stores the current stats as the new baseline. Money,
 * machines, tips and qualification animate from old to new only when they grew, and mood animates
 * when it changed. A running delay puts each animation one second after the previous one.
 * Afterwards a mood-based dialogue and highlighted button are chosen, and any key press finishes
 * every tracked tween at once.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CafeStatsWindowUI : WindowUI
{
    /// <summary>
    /// Filled with the 0–4 bucket from MoodToByte to form the text node key passed to XmlManager.
    /// </summary>
    public const string NODE_MOOD_FORMAT = "start_game/mood_{0}";
    /// <summary>
    /// Used in two passes: first formatted with a literal "{0}" and the maximum, giving e.g. "{0} /
    /// 50", and that result is then the format for the current value.
    /// </summary>
    public const string FORMAT_2DIGITS = "{0} / {1}";
    public const string MONEY_FMT = "${0}";

    [SerializeField] private DialogueDisplay _dialogue;

    [SerializeField] private TMPro.TMP_Text _dayValue;
    [SerializeField] private TMPro.TMP_Text _moneyValue;

    [Space(5)]
    [SerializeField] private UIProgressBarStars _machinesProgressBar;

    [Space(5)]
    [SerializeField] private GameObject _qualificationParent;
    [SerializeField] private GameObject _qualificationMaxParent;

    [SerializeField] private UIProgressBarBase _qualificationProgressBar;
    [SerializeField] private TMPro.TMP_Text _qualificationValue;

    [SerializeField] private UIProgressBarBase _tipsProgressBar;
    [SerializeField] private TMPro.TMP_Text _tipsValue;

    [Space(5)]
    [SerializeField] private UIProgressBarBase _moodProgressBar;
    [SerializeField] private TMPro.TMP_Text _moodValue;
    /// <summary>
    /// Sampled at the raw mood value to tint the mood bar, both before and after the change.
    /// </summary>
    [SerializeField] private Gradient gradientRYG;

    [SerializeField] private Button buildButton;
    [SerializeField] private Button fittingsButton;
    [SerializeField] private Button playButton;
    [SerializeField] private Button backButton;

    private static readonly string dialogueWantsCafeUpgrade = "start_game/girl_want_upgrade";
    private static readonly string dialogueWantsHouseUpgrade = "start_game/girl_want_build";



    /// <summary>
    /// Tweens still running, kept so CompleteAllTweens can finish them early; each one removes
    /// itself when it completes.
    /// </summary>
    private readonly List<Tween> _tweens = new List<Tween>();
    /// <summary>
    /// The window also refuses to close while the back button is not interactable.
    /// </summary>
    public override bool CanClose => base.CanClose && backButton.interactable;

    public override void OpenWindow()
    {
        base.OpenWindow();
        _dialogue.Init();
        var ggc = GlobalGameController.instance;

        // Runs before GetCafeStats is read below.
        ggc.UpdateQualification();

        var stats = ggc.GetCafeStats();
        var prev = ggc.lastShowedStats;
        // On the first opening prev equals stats, so no comparison below finds growth and every
        // value is set directly without animation.
        prev = prev != null ? prev : stats;

        // Stored now so the next opening animates only what changed after this one.
        ggc.lastShowedStats = stats;

        _dayValue.text = stats.Day.ToString();

        // Start time in seconds for the next animated section, raised by one per section. For
        // example, if money and tips grew but machines did not, money starts at 0s and tips at 1s.
        var delay = 0f;

        if (stats.Money > prev.Money)
        {
            AddTween(_moneyValue.DOIntText(prev.Money, stats.Money, 1f, MONEY_FMT).SetDelay(delay).OnStart(() =>
            {
                SoundManager.instance.PlaySound("sounds/menu/charge_money");

            }));
            // From() makes the label start at 0.8 scale; with three 0.4s yoyo loops, an odd count,
            // it pulses and ends back at its normal scale.
            AddTween(_moneyValue.transform.DOScale(0.8f, 0.4f).From().SetLoops(3, LoopType.Yoyo).SetDelay(delay));
            ++delay;
        }
        else
        {
            _moneyValue.text = string.Format(MONEY_FMT, stats.Money);
        }

        if (stats.MachinesCount > prev.MachinesCount)
        {
            // The bar starts at the old fraction, measured against the old maximum. For example,
            // 3/10 gives 0.3, which then fills to 5/10 = 0.5.
            _machinesProgressBar.Amount = (float)prev.MachinesCount / prev.MachinesMax;

            AddTween(_machinesProgressBar.DOAmount((float)stats.MachinesCount / stats.MachinesMax, 1f).SetDelay(delay).OnStart(() =>
            {
                // This sound is stopped in OnComplete when the bar finishes filling.
                SoundManager.instance.PlaySound("sounds/menu/charge_cafe_class", true, 0f);

            }).OnComplete(()=> {
                _machinesProgressBar.ShowFx();
                SoundManager.instance.StopSound("sounds/menu/charge_cafe_class");

                // The extra sound plays only when the gain crosses into a higher star class, not
                // on every new machine.
                if (GetCafeStarClassByMachines(stats.MachinesCount) > GetCafeStarClassByMachines(prev.MachinesCount))
                {
                    SoundManager.instance.PlaySound("sounds/menu/get_new_cafe_class");
                }

            }));

            ++delay;
        }
        else
        {
            _machinesProgressBar.Amount = (float)stats.MachinesCount / stats.MachinesMax;
        }

        // At maximum qualification, only the max panel is shown and the tips and qualification
        // bars are left untouched.
        if (stats.Qualification < stats.QualificationMax)
        {
            _qualificationMaxParent.gameObject.SetActive(false);
            _qualificationParent.gameObject.SetActive(true);

            // For example, TargetTips 50 gives "{0} / 50", which then receives the earned count.
            var natTipsFmt = string.Format(FORMAT_2DIGITS, "{0}", stats.TargetTips);

            // A higher target means the old goal was reached, so the bar rolls over. With prev
            // 40/50 and new 20/80, it fills to full while counting 40→50, empties after 0.1s, then
            // fills to 0.25 while counting 0→20.
            if (stats.TargetTips > prev.TargetTips)
            {
                var prevTipsFmt = string.Format(FORMAT_2DIGITS, "{0}", prev.TargetTips);

                var tipsSeq = DOTween.Sequence()
                    .AppendCallback(() => {
                        _tipsProgressBar.ShowFx();
                        SoundManager.instance.PlaySound("sounds/menu/charge_qualification", true, 0f);

                    })
                    .Append(_tipsProgressBar.DOAmount(1f, 0.4f))
                    .Join(_tipsValue.DOIntText(prev.EarnedTips, prev.TargetTips, 0.4f, prevTipsFmt))
                    .AppendInterval(0.1f)
                    .AppendCallback(()=> { _tipsProgressBar.Amount = 0f; })
                    .AppendInterval(0.1f)
                    .Append(_tipsProgressBar.DOAmount((float)stats.EarnedTips / stats.TargetTips, 0.4f))
                    .Join(_tipsValue.DOIntText(0u, stats.EarnedTips, 0.4f, natTipsFmt))
                    .OnComplete(()=>
                    {
                        SoundManager.instance.StopSound("sounds/menu/charge_qualification");
                    });

                // The delay is applied to the whole sequence, so its callbacks and steps wait as
                // well.
                tipsSeq.SetDelay(delay);

                AddTween(tipsSeq);

                ++delay;
            }
            else if (stats.EarnedTips > prev.EarnedTips)
            {
                // The starting fraction uses the current target; this branch runs only when the
                // target did not grow.
                _tipsProgressBar.Amount = (float)prev.EarnedTips / stats.TargetTips;

                AddTween(_tipsProgressBar.DOAmount((float)stats.EarnedTips / stats.TargetTips, 1f).SetDelay(delay).OnStart(()=>
                {
                    _tipsProgressBar.ShowFx();
                    SoundManager.instance.PlaySound("sounds/menu/charge_qualification", true, 0f);

                }).OnComplete(()=> 
                {
                    SoundManager.instance.StopSound("sounds/menu/charge_qualification");
                }));

                // The counter uses the same delay and duration as the bar, so text and fill move
                // together.
                AddTween(_tipsValue.DOIntText(prev.EarnedTips, stats.EarnedTips, 1f, natTipsFmt).SetDelay(delay));

                ++delay;
            }
            else
            {
                _tipsValue.text = string.Format(natTipsFmt, stats.EarnedTips);
                _tipsProgressBar.Amount = (float)stats.EarnedTips / stats.TargetTips;
            }

            // For example, QualificationMax 5 gives "{0} / 5".
            var natQualiFmt = string.Format(FORMAT_2DIGITS, "{0}", stats.QualificationMax);

            if (stats.Qualification > prev.Qualification)
            {
                _qualificationProgressBar.Amount = (float)prev.Qualification / stats.QualificationMax;

                AddTween(_qualificationProgressBar.DOAmount((float)stats.Qualification / stats.QualificationMax, 1f).SetDelay(delay).OnStart(() => {
                    _qualificationProgressBar.ShowFx();
                    SoundManager.instance.PlaySound("sounds/menu/get_new_qualification");
                }));

                // The byte values are cast to int for the int overload of DOIntText.
                AddTween(_qualificationValue.DOIntText((int)prev.Qualification, (int)stats.Qualification, 1f, natQualiFmt).SetDelay(delay));

                ++delay;
            }
            else
            {
                _qualificationValue.text = string.Format(natQualiFmt, stats.Qualification);
                _qualificationProgressBar.Amount = (float)stats.Qualification / stats.QualificationMax;
            }
        }
        else
        {
            _qualificationParent.gameObject.SetActive(false);
            _qualificationMaxParent.gameObject.SetActive(true);
        }

        // The mood label switches to the new bucket at once; only the bar and its colour animate.
        SetMoodText(stats.MoodValue);

        // The bar is tinted with the old mood colour first, so the DOColor below blends from old
        // to new.
        _moodProgressBar.SetColor(gradientRYG.Evaluate(prev.MoodValue));

        if (stats.MoodValue != prev.MoodValue)
        {
            _moodProgressBar.Amount = prev.MoodValue;

            AddTween(_moodProgressBar.DOAmount(stats.MoodValue, 1f).SetDelay(delay).OnStart(()=> {
                _moodProgressBar.ShowFx();
            }));

            // This requires a UIProgressBarSimple component on the same object as the mood bar.
            AddTween(_moodProgressBar.GetComponent<UIProgressBarSimple>()._targetImage.DOColor(gradientRYG.Evaluate(stats.MoodValue), 1f).SetDelay(delay));

            ++delay;

            // These sounds play immediately, not at the delay, and only when the 0–4 bucket
            // changes; a small shift inside one bucket is silent.
            if(MoodToByte(stats.MoodValue) > MoodToByte(prev.MoodValue))
            {
                SoundManager.instance.PlaySound("sounds/menu/change_mood_good");

            }
            else if (MoodToByte(stats.MoodValue) < MoodToByte(prev.MoodValue))
            {
                SoundManager.instance.PlaySound("sounds/menu/change_mood_bad");

            }

            
        }
        else
        {
            _moodProgressBar.Amount = stats.MoodValue;
        }

        // The dialogue choice uses the bucketed mood, so only buckets 0 and 1 count as low in
        // SetDialog.
        SetDialog(MoodToByte(stats.MoodValue));


        // Removed again in CloseWindow and OnDestroy, so button states are rechecked whenever a
        // dialogue finishes while the window is alive.
        DialogueDisplay.OnDialogueComplete += DialogueDisplay_OnDialogueComplete;

        // Runs only when something animated. The extra second lets the last one-second section
        // finish before the dialogue clouds and text fade in over 0.25s.
        if (delay > 0)
        {
            ++delay;

            var leftBadge = _dialogue.characterLeft.textCloud.GetComponent<Graphic>();
            var rightBadge = _dialogue.characterRight.textCloud.GetComponent<Graphic>();
            var leftBadgeText = _dialogue.characterLeft.phrase.GetComponent<Graphic>();
            var rightBadgeText = _dialogue.characterRight.phrase.GetComponent<Graphic>();

            AddTween(leftBadge.DOFade(0, 0.25f).From().SetDelay(delay));
            AddTween(rightBadge.DOFade(0, 0.25f).From().SetDelay(delay));
            AddTween(leftBadgeText.DOFade(0, 0.25f).From().SetDelay(delay));
            AddTween(rightBadgeText.DOFade(0, 0.25f).From().SetDelay(delay));
        }

        // Button states are set now and set again whenever a dialogue completes.
        CheckButtonsAccessibility();
    }

    /// <summary>
    /// Multiplying before dividing keeps integer precision. For example, 7 machines with
    /// CafeStatusMaxCount 5 and 20 machines in all gives 35 / 20 = 1.
    /// </summary>
    private int GetCafeStarClassByMachines(int availbleMachinesCount)
    {
        return availbleMachinesCount * GlobalGameController.instance.CafeStatusMaxCount / GlobalGameController.instance.GetAllMachinesCount();
    }

    /// <summary>
    /// Scales the mood by 5 and rounds. Mathf.Round sends halves to the even number, so 0.5 → 2.5 →
    /// 2, while 0.35 → 1.75 → 2. A mood of 1.0 gives 5, which is clamped to 4.
    /// </summary>
    private byte MoodToByte(float moodValue)
    {
        var mood = (byte)Mathf.Round(moodValue * 5f);
        return mood < 5 ? mood : (byte)4;
    }

    private void SetMoodText(float mood)
    {
        var node = string.Format(NODE_MOOD_FORMAT, MoodToByte(mood));
        _moodValue.text = XmlManager.GetText(node);
    }


    private void DialogueDisplay_OnDialogueComplete()
    {
        CheckButtonsAccessibility();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();


        DialogueDisplay.OnDialogueComplete -= DialogueDisplay_OnDialogueComplete;
    }

    /// <summary>
    /// The checks run in priority order and the first match wins. The third branch highlights the
    /// build button without showing any dialogue, and the last falls back to the play button.
    /// </summary>
    private void SetDialog(int mood)
    {
        if (mood < 2 && DialogueManager.dialogueComplete[7] && GlobalGameController.instance.GetPossibleUpgrade())
        {
            _dialogue.ShowDefaultDialogue(dialogueWantsHouseUpgrade);
            SetHightlightedButton(buildButton);
        }
        else if (GlobalGameController.instance.CanBuyAnyMachine())
        {
            _dialogue.ShowDefaultDialogue(dialogueWantsCafeUpgrade);
            SetHightlightedButton(fittingsButton);
        }
        else if (!DialogueManager.dialogueComplete[7] && DialogueManager.dialogueComplete[6] && GlobalGameController.instance.GetPossibleUpgrade())
        {

            SetHightlightedButton(buildButton);
        }
        else
        {
            SetHightlightedButton(playButton);
        }
    }

    /// <summary>
    /// Also unsubscribes here, covering destruction without CloseWindow, since the event is static
    /// and would otherwise still reference this window.
    /// </summary>
    private void OnDestroy()
    {
        DialogueDisplay.OnDialogueComplete -= DialogueDisplay_OnDialogueComplete;

    }

    public void OnClickPlayButton()
    {
        GlobalGameController.instance.PlayGame();
    }

    public void OnClickBuildButton()
    {
        GlobalGameController.instance.BiuldHouse();
    }

    public void OnClickShopButton()
    {
        UIWindowsManager.OpenWindow<ShopWindowUI>();
    }

    public DialogueDisplay GetDialogueDisplay()
    {
        return _dialogue;
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||. Fittings needs dialogue 3 done, plus something built once
    /// dialogue 7 is done. Play is disabled when dialogue 3 is done without CoffeeMachineBlack
    /// available, or when dialogue 7 is done with nothing built.
    /// </summary>
    private void CheckButtonsAccessibility()
    {
        fittingsButton.interactable = DialogueManager.dialogueComplete[3] && ((DialogueManager.dialogueComplete[7] && GlobalGameController.instance.IsSomethingBuilt()) || !DialogueManager.dialogueComplete[7]);
        buildButton.interactable = DialogueManager.dialogueComplete[7];
        playButton.interactable = !(DialogueManager.dialogueComplete[3] && !GlobalGameController.instance.GetAvailbleMachines().Contains(MachineType.CoffeeMachineBlack) || DialogueManager.dialogueComplete[7] && !GlobalGameController.instance.IsSomethingBuilt());

    }


    /// <summary>
    /// At most one of the three buttons shows particles; passing any other button turns them all
    /// off.
    /// </summary>
    private void SetHightlightedButton(Button hightlighted)
    {
        SetParticlesActive(playButton, playButton == hightlighted);
        SetParticlesActive(buildButton, buildButton == hightlighted);
        SetParticlesActive(fittingsButton, fittingsButton == hightlighted);
    }

    /// <summary>
    /// Buttons without a UIButtonTextColor component are skipped.
    /// </summary>
    private void SetParticlesActive(Button target, bool value)
    {
        if (target)
        {
            var colorButton = target.GetComponent<UIButtonTextColor>();

            if (colorButton)
            {
                colorButton.ActivateParticles = value;
            }
        }
    }

    /// <summary>
    /// += keeps any callback set by an earlier .OnComplete(). Because OnComplete assigns rather
    /// than adds, AddTween has to be called after it, or the removal would be overwritten.
    /// </summary>
    private void AddTween(Tween tween)
    {
        _tweens.Add(tween);

        tween.onComplete += () =>
        {
            _tweens.Remove(tween);
        };
    }


    /// <summary>
    /// Works from the end and removes each entry before completing it, because Complete(true) fires
    /// onComplete, which would also try to remove the entry. Passing true runs callbacks, so
    /// looping sounds still get stopped.
    /// </summary>
    private void CompleteAllTweens()
    {
        if (_tweens != null)
        {
            while (_tweens.Count > 0)
            {
                var i = _tweens.Count - 1;
                var tween = _tweens[i];

                _tweens.RemoveAt(i);

                if (tween != null)
                {
                    if (tween.IsActive() && !tween.IsComplete())
                    {
                        tween.Complete(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Any key press while the window is open jumps every animation to its end state.
    /// </summary>
    private void Update()
    {
        if (Input.anyKeyDown && IsOpened)
        {
            CompleteAllTweens();
        }
    }
}

/// <summary>
/// An immutable snapshot of cafe stats; OpenWindow compares one from the previous opening with the
/// current one.
/// </summary>
public class CafeStatsData
{
    public CafeStatsData(uint day, uint money, byte machinesCount, byte machinesMax, byte qualification, byte qualificationMax, uint earnedTips, uint targetTips, float moodValue)
    {
        Day = day;
        Money = money;
        MachinesCount = machinesCount;
        MachinesMax = machinesMax;
        Qualification = qualification;
        QualificationMax = qualificationMax;
        EarnedTips = earnedTips;
        TargetTips = targetTips;
        MoodValue = moodValue;
    }

    public uint Day { get; private set; }
    public uint Money { get; private set; }
    public byte MachinesCount { get; private set; }
    public byte MachinesMax { get; private set; }
    public byte Qualification { get; private set; }
    public byte QualificationMax { get; private set; }
    public uint EarnedTips { get; private set; }
    public uint TargetTips { get; private set; }
    public float MoodValue { get; private set; }
}
