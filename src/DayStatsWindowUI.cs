/*
 * Shows the results of the finished day as a staged reveal. Sales appear at 0s, tips at 0.5s and
 * the total at 1s, each value counting up 0.2s after its title. The service rating pops in at
 * 2.25s and the served-customers counter fades in at 2.5s with ticking sounds. Any key finishes
 * the tweens and stops the sounds, and closing returns to the main menu.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class DayStatsWindowUI : WindowUI
{
    public const string NODE_CUSTOMERS_SERVED = "day_complete/customers_served";
    public const string NODE_SERVICE = "day_complete/service_{0}";
    public const string MONEY_FMT = "${0}";

    [SerializeField] private TMP_Text _salesTitle;
    [SerializeField] private TMP_Text _salesValue;
    [Space(7)]
    [SerializeField] private TMP_Text _tipsTitle;
    [SerializeField] private TMP_Text _tipsValue;
    [Space(7)]
    [SerializeField] private TMP_Text _totalTitle;
    [SerializeField] private TMP_Text _totalValue;
    [SerializeField] private TextMeshProUGUI _serviceValue;
    [SerializeField] private TMP_Text _customersValue;

    private DayStatsData _stats;

    private readonly List<Tween> _tweens = new List<Tween>();

    public override void OpenWindow()
    {
        base.OpenWindow();

        _stats = GlobalGameController.instance.GetLastDayStats();

        GetComponent<AudioSource>().Play();
        // The volume comes from the sound option and is applied after Play has started.
        GetComponent<AudioSource>().volume = GlobalGameController.instance.GetVolumeOptions().soundVolume;

        var delay = 0f;
        AnimateTitle(_salesTitle, delay);
        AnimateTitle(_salesValue, delay + 0.2f);
        AnimateValue(_salesValue, 0, (int)_stats.Money, delay + 0.2f, MONEY_FMT);

        delay += 0.5f;

        AnimateTitle(_tipsTitle, delay);
        AnimateTitle(_tipsValue, delay + 0.2f);
        AnimateValue(_tipsValue, 0, (int)_stats.Tips, delay + 0.2f, MONEY_FMT);

        delay += 0.5f;


        AnimateTitle(_totalTitle, delay);
        AnimateTotalMoney(_totalValue, delay + 0.2f);

        // The total is Money plus Tips, added as uint and then cast to int for the counter.
        AnimateValue(_totalValue, 0, (int)(_stats.Tips + _stats.Money), delay + 0.2f, MONEY_FMT);

        // The service rating starts at 2.25s, while the total's bounce, which starts at 1.2s and
        // lasts 1.92s, is still running.
        delay += 1.25f;

        // The day's Mood byte directly picks the service text node.
        var node = string.Format(NODE_SERVICE , _stats.Mood);
        _serviceValue.text = XmlManager.GetText(node);

        AddTween(_serviceValue.DOFade(0, 0.25f).From().SetDelay(delay));
        AddTween(_serviceValue.transform.DOScale(2f, 0.25f).From().SetDelay(delay));

        var customersFmt = XmlManager.GetText(NODE_CUSTOMERS_SERVED);
        // Keeps a literal "{0}" and inserts the total. For example, "Served {0} of {1}" becomes
        // "Served {0} of 12", which then receives the running count.
        customersFmt = string.Format(customersFmt, "{0}", _stats.TotalCustomers);

        delay += 0.25f;

        // The text is hidden here and faded in by the sequence below.
        _customersValue.SetGraphicColorAlpha(0);

        _customersValue.text = string.Format(customersFmt, 0);
        AddTween(DOTween.Sequence()
            .AppendInterval(delay)
            .Append(_customersValue.transform.DOScale(0.5f, 0.5f).From())
            .Join(_customersValue.DOFade(1, 0.5f))
            .Join( _customersValue.DOIntText(0, (int)_stats.ServedCustomers, 1f, customersFmt).OnStart(()=> 
            {
                // Ticking sounds play alongside the count for 0.65s.
                StartCoroutine(ChangeCustomerValue(_stats.ServedCustomers,0.65f));

            } ))
            .OnComplete(()=> 
            {
                _customersValue.ChangeParticlesState(true);

            }));

    }

    

    /// <summary>
    /// Plays the tick about customerValue times, one every time / customerValue seconds; 5
    /// customers over 0.65s gives a tick every 0.13s. With 0 customers the step is infinite, so one
    /// tick plays and the loop ends.
    /// </summary>
    IEnumerator ChangeCustomerValue(byte customerValue,float time)
    {
        float newTime = time;
        
        while (true)
        {
            newTime -= time / customerValue;
            SoundManager.instance.PlaySound("sounds/menu/charge_customers_day");
            if (newTime <= 0)
                break;
            yield return new WaitForSeconds(time / customerValue);
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // Runs after the base close, so pending tweens jump to their end and their callbacks fire
        // before the main menu loads.
        CompleteAllTweens();
        GlobalGameController.MainMenu();
    }

    /// <summary>
    /// The title starts invisible at half scale, fades in while growing to 1.2, then settles to 1.
    /// </summary>
    private void AnimateTitle(TMP_Text title, float delay = 0f)
    {
        title.SetGraphicColorAlpha(0);

        title.transform.localScale = new Vector3(0.5f, 0.5f);

        AddTween(DOTween.Sequence()
            .AppendInterval(delay)
            .Append(title.DOFade(1f, 0.2f))
            .Join(title.transform.DOScale(1.2f, 0.4f))
            .Append(title.transform.DOScale(1f, 0.2f)));
    }

    private void AnimateValue(TMP_Text value, int from, int to, float delay = 0f, string format = null)
    {
        // Cleared so the field stays blank until the delayed counter starts.
        value.text = string.Empty;

        AddTween(value.DOIntText(from, to, 1f, format).SetDelay(delay));
    }

    /// <summary>
    /// The scale bounces through six steps lasting 1.92s in all; particles show only when sales
    /// money is above zero and are turned off at the end.
    /// </summary>
    private void AnimateTotalMoney(TMP_Text value, float delay = 0f)
    {
        value.transform.localScale = new Vector3(0.6f, 0.6f);

        AddTween(DOTween.Sequence()
            .AppendInterval(delay)
            .AppendCallback(()=> 
            {
                if(_stats.Money > 0)
                {
                    value.ChangeParticlesState(true);
                }
            })
            .Append(value.transform.DOScale(0.8f, 0.08f))
            .Append(value.transform.DOScale(0.7f, 0.18f))
            .Append(value.transform.DOScale(0.9f, 0.28f))
            .Append(value.transform.DOScale(0.8f, 0.36f))
            .Append(value.transform.DOScale(1.1f, 0.46f))
            .Append(value.transform.DOScale(1f, 0.56f))
            .AppendCallback(()=> 
            {

                value.ChangeParticlesState(false);


            })
        );
    }

    /// <summary>
    /// Same removal rule as in the stats window: the tween must already have its OnComplete set
    /// before this is called.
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
    /// Removes each entry before Complete(true), because the completion callback would remove it
    /// from the list too.
    /// </summary>
    private void CompleteAllTweens()
    {
        if(_tweens != null)
        {
            while (_tweens.Count > 0)
            {
                var i = _tweens.Count - 1;
                var tween = _tweens[i];

                _tweens.RemoveAt(i);

                if(tween != null)
                {
                    if(tween.IsActive() && !tween.IsComplete())
                    {
                        tween.Complete(true);
                    }
                }
            }
        }
    }

    private void Update()
    {
        if (Input.anyKeyDown && IsOpened)
        {
            CompleteAllTweens();
            GetComponent<AudioSource>().Stop();
            // Also stops the customer tick coroutine, so no tick sounds continue after skipping.
            StopAllCoroutines();
        }
    }
}


/// <summary>
/// The figures of one finished day; Mood selects the service text and the two counts fill the
/// customers line.
/// </summary>
public struct DayStatsData
{
    public DayStatsData(uint dayMoney, uint dayTip, byte dayMood, byte dayServedCustomers, byte dayTotalCustomers)
    {
        Money = dayMoney;
        Tips = dayTip;
        Mood = dayMood;
        ServedCustomers = dayServedCustomers;
        TotalCustomers = dayTotalCustomers;
    }
    public uint Money { get; private set; }
    public uint Tips { get; private set; }

    public byte Mood { get; private set; }
    public byte ServedCustomers { get; private set; }
    public byte TotalCustomers { get; private set; }
}
