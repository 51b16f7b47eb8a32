/*
 * Runs the outro: the first Spine track plays at normal speed, an optional sound starts, and two
 * coroutines run side by side, one fading a blackout graphic in and one scrolling the credits grid
 * upward. When the credits reach their end, the tap-to-continue text starts blinking and any key
 * or button held down sends the game to the main menu. The tap wait is started only by the credits
 * scroller.
 */
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using Spine;

public class OutroController : MonoBehaviour
{
    #region serializable fields

    private const float DEFAULT_TIME_SCALE = 1f;

    [SerializeField]
    private Spine.Unity.SkeletonAnimation _skeleton;

    [Space(10)]
    [SerializeField]
    private Graphic _blackoutTrarget;
    [Space(10)]
    [SerializeField]
    private GridLayoutGroup _credits;

    [Space(10)]
    [SerializeField]
    private TMP_Text _tapToCotinueText;

    [Space(10)]
    [SerializeField]
    private string _soundPath;
    [SerializeField]
    private bool _loop;

    [SerializeField]
    private float _blackoutDelay = 3.0f;
    [SerializeField]
    private float _blackoutDuration = 3.0f;
    [SerializeField]
    [Range(0.1f, 1000f)]
    private float _scrollSpeed = 300f;
    [SerializeField]
    [Range(0.5f, 5.0f)]
    private float _blinkDuration = 3.0f;
    [SerializeField]
    [Range(0.0f, 1.0f)]
    private float _minAlpha = 0.5f;
    [Range(0.0f, 5.0f)]
    [SerializeField]
    private float _fadeTime = 1.5f;
    #endregion
    public Spine.Unity.SkeletonAnimation Skeleton
    {
        get { return _skeleton; }
    }

    private TMP_Text Text { get { return _tapToCotinueText; } }

    #region methods

    private void Start()
    {
        // Without a skeleton or track, the completion handler is called directly, and it only
        // logs.
        var track = Skeleton ? Skeleton.AnimationState.Tracks.FirstOrDefault() : null;
        if(track != null)
        {
            track.TimeScale = DEFAULT_TIME_SCALE;
            track.Complete += OnSpineAnimationComplete;
        }
        else
        {
            Debug.LogWarning("Spine animation track not found!");
            OnSpineAnimationComplete(null);
        }

        var sm = SoundManager.instance;
        if(sm && !string.IsNullOrEmpty(_soundPath))
        {
            sm.PlaySound(_soundPath, _loop, _fadeTime);
        }

        StartCoroutine(Blackout(_blackoutTrarget, _blackoutDelay, _blackoutDuration));
        StartCoroutine(CreditsScroller(_credits, _scrollSpeed));
    }

    private void OnSpineAnimationComplete(TrackEntry track)
    {
        Debug.Log("OnSpineAnimationComplete");
    }

    private IEnumerator Blackout(Graphic target, float delay, float duration)
    {
        if (!target)
        {
            Debug.LogError("Blackout target not found!");
            yield break;
        }

        yield return new WaitForSeconds(delay);
        target.enabled = true;

        // The graphic is enabled after the delay and starts transparent, then its alpha rises
        // linearly to the alpha set in the editor; with a duration of 3, at 1.5 seconds it is at
        // half that alpha.
        Color finalColor = target.color;
        Color startColor = target.color;
        startColor.a = 0f;
        target.color = startColor;

        float passedTime = 0f;
        while (passedTime < duration)
        {
            passedTime += Time.deltaTime;
            target.color = Color.Lerp(startColor, finalColor, passedTime / duration);
            yield return null;
        }
        target.color = finalColor;
    }

    private IEnumerator CreditsScroller(GridLayoutGroup target, float speed)
    {
        if (!target)
        {
            Debug.LogError("Credits target not found!");
            yield break;
        }

        // The speed is clamped to at least 0.01 so y keeps rising and the loop can end.
        speed = speed > 0.01f ? speed : 0.01f;
        
        float canvasHeight = ((RectTransform)target.GetComponentInParent<Canvas>().transform).rect.height;
        // The grid starts half a canvas height below its origin and stops at its children's total
        // height; with a 1080-high canvas, 10 children of height 100 and speed 300, y goes from
        // -540 to 1000, about 5.1 seconds.
        float yFinal = target.transform.childCount * target.cellSize.y;
        float y = -(canvasHeight / 2f);
        while (y < yFinal)
        {
            y = y + (Time.deltaTime * speed);
            Vector3 pos = target.transform.localPosition;
            pos.y = y < yFinal ? y : yFinal;
            target.transform.localPosition = pos;
            yield return null;
        }

        StartCoroutine(Blink(Text, _blinkDuration));
        StartCoroutine(TapWaiter());
    }

    private IEnumerator TapWaiter()
    {
        // Input.anyKey is true while any key or mouse button is held, so holding one also ends the
        // outro.
        while(!Input.anyKey)
        {
            yield return null;
        }

        OnOutroComplete();
    }

    private IEnumerator Blink(TMP_Text target, float duration = 0.5f)
    {
        if (!target)
        {
            Debug.LogError("Blink target not found!");
            yield break;
        }

        target.enabled = true;

        duration = duration <= 0f ? 0.5f : duration;
        Color from = target.color;
        Color to = from;
        to.a = _minAlpha;
        float passedTime = 0f;

        while (true)
        {
            while(passedTime > 2f * duration)
            {
                passedTime -= 2f * duration;
            }

            // t traces a triangle wave over twice the duration: with a duration of 3, alpha is at
            // _minAlpha at 0 s, back to the original at 3 s, and at _minAlpha again at 6 s.
            float t = Mathf.Abs((passedTime - duration) / duration);
            target.color = Color.Lerp(from, to, t);

            yield return null;
            passedTime += Time.deltaTime;
        }
    }

    private void OnOutroComplete()
    {
        GlobalGameController.MainMenu();
    }
    #endregion
}
