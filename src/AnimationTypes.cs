/*
 * Fades the alpha or tweens the full color of the first supported component on this GameObject,
 * checked in the order SpriteRenderer, Image, Text, TMP_Text. Awake caches whichever components
 * exist. Fade and Color store a tween, write its starting value at once, and FixedUpdate then
 * advances it by one fixed step at a time. The alpha and color tweens keep separate timers and can
 * run together. Only the fade raises OnFadeComplete.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class AnimationTypes : MonoBehaviour
{
    public delegate void Action();
    public event Action OnFadeComplete;
    private SpriteRenderer sprite;
    private Image image;
    private Text text;
    private TMP_Text tmpText;

    /// <summary>
    /// timeAlpha is how long the change itself lasts, while timeLeft also counts the delay still to
    /// wait.
    /// </summary>
    private float timeAlpha = 0;
    private float startAlpha = 0f;
    private float endAlpha = 0f;
    private bool needFade = false;
    private float alpha = 0f;
    private float timeLeft = 0;

    private float timeColor = 0;
    private Vector4 startColor;
    private Vector4 endColor;
    private bool needColor = false;
    private Vector4 color = Vector4.zero;
    private float timeLeftColor = 0;
    
    private void Awake()
    {
        if (GetComponent<SpriteRenderer>())
        {
            sprite = GetComponent<SpriteRenderer>();
        }
        
        if (GetComponent<Image>())
        {
            image = GetComponent<Image>();
        }
        
        if (GetComponent<Text>())
        {
            text = GetComponent<Text>();
        }
        
        if (GetComponent<TMP_Text>())
        {
            tmpText = GetComponent<TMP_Text>();
        }
    }
    
    /// <summary>
    /// Stops alpha updates only: the current alpha stays where it is, OnFadeComplete is not raised
    /// and a color tween keeps running.
    /// </summary>
    public void StopFade()
    {
        needFade = false;
    }
    
    public void Fade(float start, float end, float time, float delay = 0f)
    {
        needFade = true;
        timeAlpha = time;
        // The delay is spent first, because FixedUpdate changes alpha only once timeLeft has
        // fallen to timeAlpha; with time 1 and delay 0.5, the start alpha holds for the first 0.5
        // seconds.
        timeLeft = time + delay;
        startAlpha = start;
        alpha = start;
        endAlpha = end;
        if (sprite)
        {
            // If time and delay are both zero, the end alpha is written here and FixedUpdate's
            // timeLeft > 0 check skips the tween, so OnFadeComplete is not raised.
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, InitAlpha(time));
        }
        else if (image)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, InitAlpha(time));
        }
        else if (text)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, InitAlpha(time));
        }
        else if (tmpText)
        {
            tmpText.color = new Color(tmpText.color.r, tmpText.color.g, tmpText.color.b, InitAlpha(time));
        }
        else
        {
            // Without a supported component the fade is cancelled and nothing is changed.
            Debug.Log("Layer '" + this + "' don't have any image");
            needFade = false;
        }
    }
    
    public void Color(Vector4 start, Vector4 end, float time, float delay = 0f)
    {
        needColor = true;
        timeColor = time;
        timeLeftColor = time + delay;
        startColor = start;
        color = start;
        endColor = end;
        if (sprite)
        {
            sprite.color = InitColor(time);
        }
        else if (image)
        {
            image.color = InitColor(time);
        }
        else if (text)
        {
            text.color = InitColor(time);
        }
        else if (tmpText)
        {
            tmpText.color = InitColor(time);
        }
        else
        {
            Debug.Log("Layer '" + this + "' don't have any image");
            needColor = false;
        }
    }

    /// <summary>
    /// A zero or negative duration starts the fade at its end value.
    /// </summary>
    private float InitAlpha(float time)
    {
        if (time > 0)
        {
            return startAlpha;
        }
        
        return endAlpha;
    }
    
    private Vector4 InitColor(float time)
    {
        if (time > 0)
        {
            return startColor;
        }
        
        return endColor;
    }

    private void FixedUpdate()
    {
        if (needFade && timeLeft > 0)
        {
            timeLeft -= Time.fixedDeltaTime;
            if (timeLeft <= timeAlpha)
            {
                // Each step adds an equal slice of the total change: with timeAlpha 1,
                // fixedDeltaTime 0.02, start 0 and end 1, alpha grows by 0.02 per step and reaches
                // 1 after 50 steps.
                alpha += Time.fixedDeltaTime / timeAlpha * (endAlpha - startAlpha);
            }

            if (sprite)
            {
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
            }
            else if (image)
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
            }
            else if (text)
            {
                text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
            }
            else if (tmpText)
            {
                tmpText.color = new Color(tmpText.color.r, tmpText.color.g, tmpText.color.b, alpha);
            }

            // Summed float steps may never equal endAlpha exactly, so the timer running out also
            // ends the fade.
            if (alpha == endAlpha || timeLeft <= 0)
            {
                needFade = false;
                if (OnFadeComplete != null)
                {
                    OnFadeComplete();
                }
            }
        }
        
        if (needColor && timeLeftColor > 0)
        {
            timeLeftColor -= Time.fixedDeltaTime;
            if (timeLeftColor <= timeColor)
            {
                // This uses the same per-step slice as the fade, applied to all four channels at
                // once.
                color += Time.fixedDeltaTime / timeColor * (endColor - startColor);
            }

            if (sprite)
            {
                // The Vector4 converts implicitly to Color, mapping x, y, z and w to r, g, b and
                // a.
                sprite.color = color;
            }
            else if (image)
            {
                image.color = color;
            }
            else if (text)
            {
                text.color = color;
            }
            else if (tmpText)
            {
                tmpText.color = color;
            }

            // A color tween ends silently and raises no event.
            if (color == endColor || timeLeftColor <= 0)
            {
                needColor = false;
            }
        }
    }
}
