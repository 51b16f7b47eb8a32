/*
 * Clickable pile of one cake layer type that shows up to three copies. A click raises the static
 * OnClicked with this stack's CakeLayer and itself. The listener then calls CakeStackUpdate after
 * a successful build, or ShowMissclick after a rejection. CakeStackUpdate fades out the top
 * visible copy. When none are left, it blocks clicks while the copies fade back in one at a time.
 * ShowMissclick plays a single shake sequence and ignores calls while one is running.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class LayerStack : MonoBehaviour, IPointerClickHandler
{
    public CakeLayer layer;
    public float appearLayerTime;

    /// <summary>
    /// Filled from the child objects in Awake. Index 0 is the first child.
    /// </summary>
    public List<GameObject> layers = new List<GameObject>();

    /// <summary>
    /// Counts the visible copies. Decrementing it gives the index of the copy to hide, so it
    /// assumes at least three children.
    /// </summary>
    private int stackCount = 3;
    private static readonly Vector3 MISSCLICK_OFFSET = new Vector3(0f, 0.1f, 0f);
    private Sequence missclick;

    public delegate void ClickAction(CakeLayer layer, LayerStack reporter);
    public static event ClickAction OnClicked;

    private void Awake()
    {
        foreach (Transform child in transform)
        {
            layers.Add(child.gameObject);
        }
    }

    public IEnumerator CakeStackUpdate()
    {
        // Finishes any running shake at once so the copies are back at rest before they fade.
        missclick?.Kill(true);

        if(stackCount >= 1)
        {
            // Example: from 3 the count drops to 2 and layers[2] fades out. The next taps hide
            // layers[1] and then layers[0].
            stackCount--;
            layers[stackCount].GetComponent<AnimationTypes>().Fade(1f, 0f, 0.25f);
        }
        if (stackCount == 0)
        {
            // Clicks are blocked while the stack is empty, so no layer can be taken during the
            // refill.
            GetComponent<Collider2D>().enabled = false;

            // Refills from index 0 upward, one copy per appearLayerTime, until all three are
            // visible again.
            while(stackCount < 3)
            {
                yield return new WaitForSeconds(appearLayerTime);
                layers[stackCount].GetComponent<AnimationTypes>().Fade(0f, 1f, 0.25f);
                stackCount++;
            }

            GetComponent<Collider2D>().enabled = true;
        }
    }

    #region Interface

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClicked?.Invoke(layer, this);
    }

    #endregion

    public void ShowMissclick()
    {
        // The null check stops overlapping shakes. The sequence reference is cleared again in
        // OnComplete.
        if (missclick == null)
        {
            SoundManager.instance.PlaySound("sounds/game/cursor_bad");
            DoTweenExtensions.ChangeParticlesState(this, true);
            missclick = DOTween.Sequence();

            for (var i = 0; i < layers.Count; i++)
            {
                var layer = layers[i].transform;
                // Higher copies rise further and take longer: copy i moves (i+1)/3 of 0.1 units
                // over (i+1)*0.06 seconds, and the Yoyo loop brings it back.
                Vector3 missclickVector = layer.localPosition + MISSCLICK_OFFSET / 3 * (i + 1);
                missclick.Join(layer.DOLocalMove(missclickVector, (i + 1) * 0.06f).SetLoops(2, LoopType.Yoyo));
            }

            // The shake style follows the stack's layer type: jelly gets its own shake, everything
            // else the cracker shake.
            if(layer.layerType == CakeLayerType.Jelly)
            {
                missclick.Join(transform.DOShakeJelley());
            }
            else
            {
                missclick.Join(transform.DoShakeCracker());
            }

            missclick.OnComplete(() => missclick = null);
        }      
    }
}
