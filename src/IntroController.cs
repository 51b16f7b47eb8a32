/*
 * Plays the Spine intro and pauses it at each Spine event to run the intro steps tied to that
 * event, resuming when they finish. Steps are IIntroStep components on listed GameObjects whose
 * names equal the event name; they are chained so each one's completion starts the next, and the
 * last one restores the track's time scale. Finishing the animation, pressing Escape or calling
 * CompleteIntro hides the intro and hands control to the main menu.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Spine;

public class IntroController : MonoBehaviour
{
    #region statics and consts

    /// <summary>
    /// Contract for one intro step: StartStep begins it and StepCompleted must be raised when it is
    /// done, or the paused track stays at time scale zero.
    /// </summary>
    public interface IIntroStep
    {
        string name { get; }
        void StartStep();
        event System.Action StepCompleted;
    }

    private const float DEFAULT_TIME_SCALE = 1f;

    public const string INTRO_FLAG = "IntroPlayed";

    #endregion

    #region serialized fields

    [SerializeField]
    private Spine.Unity.SkeletonAnimation _skeleton;

    [SerializeField]
    private GameObject SkipButton;

    [SerializeField]
    private List<GameObject> _goWithSteps;

    #endregion

    #region properties

    public Spine.Unity.SkeletonAnimation Skeleton
    {
        get { return _skeleton; }
    }

    #endregion

    #region methods

    void Start()
    {
        // The played flag is saved at start, so a skipped intro still counts as played.
        PlayerPrefs.SetInt(INTRO_FLAG, 1);

        _skeleton = _skeleton ? _skeleton : GetComponent<Spine.Unity.SkeletonAnimation>();
        _goWithSteps = _goWithSteps ?? new List<GameObject>();

        SoundIntroStep soundStep = GetComponent<SoundIntroStep>();
        if (soundStep)
        {
            soundStep.StartStep();
        }

        foreach (var track in Skeleton.AnimationState.Tracks)
        {
            if (track == null)
                continue;

            track.TimeScale = DEFAULT_TIME_SCALE;
            track.Event += OnSpineEvent;
            track.Complete += OnIntroCompleted;
        }
    }

    private void OnSpineEvent(TrackEntry track, Spine.Event e)
    {
        if (track != null)
        {
            track.TimeScale = 0f;
        }

        string eventName = e.data.Name;
        // Matching is by GameObject name, so several objects can answer one event; their
        // components are chained in list order.
        var stepGOs = _goWithSteps.Where(t => t.name == eventName).ToList();
        var steps = new List<IIntroStep>();
        foreach (var go in stepGOs)
        {
            if (go)
            {
                steps.AddRange(go.GetComponents<IIntroStep>()); 
            }
        }

        int stepCount = steps.Count;
        if (stepCount > 0)
        {
            // For an event with steps A and B, A's completion starts B, and B's completion sets
            // the track's time scale back to 1.
            for (int i = 0; i < stepCount; i++)
            {
                if(i + 1 < stepCount)
                {
                    steps[i].StepCompleted += steps[i + 1].StartStep;
                }
                else
                {
                    steps[i].StepCompleted += ( ) => { track.TimeScale = DEFAULT_TIME_SCALE; };
                }
            }
            steps[0].StartStep();
        }
        else
        {
            Debug.LogWarningFormat("Step(s) for event '{0}' are not found! Continue playing...", eventName);
            track.TimeScale = DEFAULT_TIME_SCALE;
        }      
    }

    private void OnIntroCompleted(TrackEntry trackEntry)
    {
        Skeleton.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
        SkipButton.SetActive(false);
        GlobalGameController.instance.GoToMainManu();
    }

    void Update()
    {
        //Skip on ESC key pressed
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            CompleteIntro();
        }
    }

    public void CompleteIntro()
    {
        OnIntroCompleted(null);
    }

    #endregion
}
