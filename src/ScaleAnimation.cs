/*
 * Scales the GameObject's x and y together in a coroutine that steps once per fixed update and
 * keeps z unchanged. Scale starts a run from start to end over time and can optionally ping-pong.
 * ScaleStop makes a running animation ease back to scale 1. Each Scale call starts another
 * coroutine without stopping earlier ones. OnDisable restores the scale captured in Awake.
 */
using UnityEngine;

public class ScaleAnimation : MonoBehaviour
{
    private bool scaleStop = false;
    private float timeStop = 0f;
    private Vector3 initScale;

    public void Scale(float start, float end, float time, bool loop = false)
    {
        timeStop = 0f;
        scaleStop = false;
        StartCoroutine(ScaleChange(start, end, time, loop));
    }

    public void ScaleStop(float time)
    {
        timeStop = time;
        scaleStop = true;
    }

    System.Collections.IEnumerator ScaleChange(float start, float end, float time, bool loop = false)
    {
        float newTime = 0f;
        while (true)
        {
            // A zero or negative duration ends at once; when not looping, the scale snaps to
            // start.
            if (time <= 0)
            {
                if (!loop)
                {
                    transform.localScale = new Vector3(start, start, transform.localScale.z);
                }
                break;
            }

            newTime += Time.fixedDeltaTime;
            // Mathf.Lerp clamps t to 1, so newScale equals end exactly once newTime reaches time.
            float newScale = Mathf.Lerp(start, end, newTime / time);
            transform.localScale = new Vector3(newScale, newScale, transform.localScale.z);
            // In loop mode, reaching an end swaps the endpoints and restarts the clock, so 1 to
            // 1.2 turns into 1.2 to 1, and so on.
            if (newScale == start || newScale == end)
            {
                if (loop)
                {
                    newTime = 0f;
                    newScale = start;
                    start = end;
                    end = newScale;
                }
                else if (newScale == end)
                {
                    break;
                }
            }

            // ScaleStop with a positive time restarts the run once, from the current scale to 1
            // over that time, and then clears the request.
            if (timeStop > 0)
            {
                loop = false;
                newTime = 0;
                time = timeStop;
                start = newScale;
                end = 1.0f;
                timeStop = 0;
            }

            // After ScaleStop, looping is off and the current run heads to 1, ending the coroutine
            // when it arrives.
            if (scaleStop)
            {
                loop = false;
                end = 1.0f;
            }
            yield return new WaitForFixedUpdate();
        }
    }

    
    
    private void Awake()
    {
        initScale = transform.localScale;
    }

    private void OnDisable()
    {
        transform.localScale = initScale;
    }

    
}
