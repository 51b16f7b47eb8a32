/*
 * Counts a customer's patience down through mood stages and drives the mood icon and ring. Init
 * sets the total wait and starts ScaleMoodIcon, which pops the icon and then starts MoodChange.
 * MoodChange fades the ring over the stage's wait, then moves to the next stage or makes the
 * Customer leave. Update lowers moodTime at the same rate, so moodPercent falls from 1 towards 0
 * for the tip calculation.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MoodController : MonoBehaviour
{
    Coroutine moodChangeCoroutine;
    /// <summary>
    /// Relative share of the total wait per mood value. Awake divides these by their sum of 10.5,
    /// giving about 0.286, 0.333, 0.381 and 0.
    /// </summary>
    public List<float> moodFactors = new List<float>() { 3, 3.5f, 4, 0 };
    readonly int moodStateCount = 3;
    float totalMoodFactor;

    public float totalMoodTime;
    public MoodType mood;
    public SpriteRenderer moodIcon;
    public SpriteRenderer moodRing;
    Color ringColor = Color.white;
    public float moodPercent;
    public float moodTime;
    readonly float maxMoodScale = 1.5f;
    readonly float scaleMoodTime = 0.5f;
    public bool isStopped;
    bool stoppedOnce;
    public bool moodChangingMode;
    bool added;
    bool moodChangingCoroutineIsWorking;
    readonly Dictionary<MoodType, Color> moodRingColors = new Dictionary<MoodType, Color>()
        {
            { MoodType.Excellent, Color.green },
            { MoodType.Good, Color.yellow },
            { MoodType.Bad, Color.red },
            { MoodType.Awful, Color.red }
        };

    private void Awake()
    {
        totalMoodFactor = moodFactors.Sum();
        moodFactors = moodFactors.Select(x => x / totalMoodFactor).ToList();
    }

    public void Init(float minTime, float maxTime, float characterMood)
    {
        mood = MoodType.Excellent;
        moodPercent = 1f;
        // characterMood places the wait between min and max: min 20, max 40 and mood 0.5 give 30
        // s, so the first stage lasts about 8.6 s.
        totalMoodTime = minTime + (maxTime - minTime) * characterMood;
        StartCoroutine(ScaleMoodIcon(scaleMoodTime));
        isStopped = false;
        stoppedOnce = false;
        moodChangingMode = false;
    }


    public void Init()
    {
        mood = MoodType.Excellent;
        // Same formula as Update with moodTime at 1; for mood value 0 this gives 1.
        moodPercent = (1f / moodStateCount) * (moodStateCount - (int)mood - 1) + 1f / moodStateCount;
        moodPercent = Mathf.Clamp(moodPercent, 0, 1);

    }

    public void Update()
    {

        if (moodTime > 0 && !TutorialManager.tutorialMode && !isStopped)
        {

            // moodTime falls from 1 to 0 over one stage's wait, in step with MoodChange waiting
            // time * moodTime. Worked case: mood value 1 with moodTime 0.5 gives 1/3 + 0.5/3 =
            // 0.5.
            moodTime -= Time.deltaTime / GetWaitTime(mood);
            moodPercent = (1f / moodStateCount) * (moodStateCount - (int)mood - 1) + moodTime / moodStateCount;
            moodPercent = Mathf.Clamp(moodPercent, 0, 1);
        }
        else if (isStopped)
        {
            moodRing.GetComponent<AnimationTypes>().Fade(0f, 0, 0);

            if (!stoppedOnce)
            {
                stoppedOnce = true;
                moodIcon.GetComponent<ScaleAnimation>().Scale(1f, maxMoodScale, scaleMoodTime);
            }
        }


    }

    /// <summary>
    /// Ignored between stages while the icon is scaling. Example: moodTime 0.3 plus 0.2 gives 0.5,
    /// so the restarted stage waits half its wait time and the ring fades from 0.5.
    /// </summary>
    public void AddMood(float percent)
    {
        if (moodChangingCoroutineIsWorking)
        {
            StopCoroutine(moodChangeCoroutine);
            added = true;

            moodTime = Mathf.Clamp01(moodTime + percent);
            moodRing.GetComponent<AnimationTypes>().StopFade();

            moodChangeCoroutine = StartCoroutine(MoodChange(GetWaitTime(mood), moodTime));
        }
    }

    public float GetWaitTime(MoodType mood)
    {
        return totalMoodTime * moodFactors[(int)mood];
    }

    IEnumerator MoodChange(float time, float _moodTime)
    {
        moodTime = _moodTime;
        moodChangingCoroutineIsWorking = true;
        if (!isStopped)
        {
            if (!added)
            {
                ringColor = moodRingColors[mood];
                moodRing.GetComponent<AnimationTypes>().Color(ringColor, ringColor, 0);
                moodRing.GetComponent<AnimationTypes>().Fade(1f, 0, time);
            }
            else
            {
                moodRing.GetComponent<AnimationTypes>().Fade(moodTime, 0, time * moodTime);
                added = false;
            }

            moodChangingMode = false;

            // isStopped is checked again after the wait, so a customer who has left in the
            // meantime does not change mood.
            yield return new WaitForSeconds(time * moodTime);
            if (isStopped)
                yield break;
            mood++;

            // Stages continue while the new value is at most the MoodType value count minus two.
            // With four values, reaching 3 ends the stages, and the customer leaves unless already
            // stopped.
            if ((int)mood <= System.Enum.GetValues(typeof(MoodType)).Length - 2)
            {
                added = false;
                moodChangingCoroutineIsWorking = false;
                moodChangeCoroutine = StartCoroutine(ScaleMoodIcon(scaleMoodTime));
            }
            else if (!stoppedOnce)
            {
                GetComponent<Customer>().Leave();
            }
        }
    }

    IEnumerator ScaleMoodIcon(float time)
    {
        if (!isStopped)
        {
            moodIcon.sprite = GetComponent<OrderConstructor>().resourceConfig.moodResources[mood];
            moodIcon.GetComponent<ScaleAnimation>().Scale(1f, maxMoodScale, time);
            yield return new WaitForSeconds(time);

            moodIcon.GetComponent<ScaleAnimation>().Scale(maxMoodScale, 1f, time);
            moodChangeCoroutine = StartCoroutine(MoodChange(GetWaitTime(mood), 1));
        }
    }
}
