/*
 * Slides the object in from the right along x each time it is enabled, and slides it out to the
 * left when AwayTween is called. Update then deactivates it once the outward tween stops running.
 */
using UnityEngine;

public class UIITween : MonoBehaviour {
    public bool show = false;
    public TweenPosition tween;

    public TweenAlpha alpha;

    public UIPanel panel;

    public bool canMove = true;

    public float tweenTime = 0.02f;

    /// <summary>
    /// Entry starts at +1020 and exit ends at -1020, so the panel always enters from the right and
    /// leaves to the left.
    /// </summary>
    private float m_from = 1020f;

    void Start()
    {
    }

    public void OnEnable()
    {
        if (canMove)
        {
            tween.from = new Vector3(m_from, 0, 0);
            tween.to = Vector3.zero;
            tween.duration = tweenTime;

            tween.Reset();
            tween.enabled = true;
        }
        else
        {
            // Skips the slide-in for this one enable only, so the next enable animates again.
            canMove = true;
        }
        show = true;
    }

    void Update()
    {
        // Polls for the outward tween having stopped running while show is false, which AwayTween
        // sets.
        if(tween != null && !tween.enabled && show == false)
        {
            onFinished();
        }
    }

    public void AwayTween()
    {
        if (tween != null)
        {
            tween.from = new Vector3(0, 0, 0);
            tween.to = new Vector3(-m_from, 0, 0);
            tween.duration = tweenTime;
            
            tween.Reset();
            tween.enabled = true;
            show = false;
        }
    }
    void onFinished()
    {
        if (show == false)
        {
            gameObject.SetActive(false);
        }
        // Because show becomes true after deactivating, Update stops calling this method.
        show = !show;
    }
}
