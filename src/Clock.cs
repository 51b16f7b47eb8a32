/*
 * Runs a clock animation stretched over a given time and plays a sound shortly before that time
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Clock : MonoBehaviour
{
    private Animator anim;

    private void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void SetTime(float time)
    {
        // Divides the current speed: at speed 1 and time 30 the animation runs 30 times slower,
        // and repeated calls compound.
        anim.speed /= time;
        anim.SetBool("clockStart", true);
        // The sound comes 3 seconds before the end; a time under 3 gives no wait.
        StartCoroutine(EndLevelAfter(time - 3));
    }


    public void LevelComplete()
    {
        Debug.Log("LevelComplete");
    }

    IEnumerator EndLevelAfter(float timeSec)
    {
        if (timeSec < 0)
        {
            timeSec = 0;
        }
        yield return new WaitForSeconds(timeSec);
        SoundManager.instance.PlaySound("sounds/game/time_complete", false, 1.5f);
    }
}
