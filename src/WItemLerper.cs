using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Moves its object to endPosition in _time seconds (optionally scaling from startScale to
/// endScale), then raises OnLerpEnd. Listeners stay on OnLerpEnd after it fires.
/// </summary>
public class WItemLerper : MonoBehaviour
{
    public enum LerpStyle { EaseOut, SmootherEase }

    public GameObject endPosition;
    // The end follows endPosition while it moves; otherwise it is taken at the start.
    public bool endIsMoving = false;
    public float _time = 0.5f;
    public LerpStyle lerpStyle = LerpStyle.EaseOut;
    public bool lerpScale = false;
    public Vector3 startScale = Vector3.one;
    public Vector3 endScale = Vector3.one;

    public UnityEvent OnLerpEnd = new UnityEvent();

    private Coroutine lerping;

    public void ItemLerp()
    {
        if (lerping != null)
            StopCoroutine(lerping);
        lerping = StartCoroutine(Lerp());
    }

    private IEnumerator Lerp()
    {
        Vector3 start = transform.position;
        Vector3 end = endPosition != null ? endPosition.transform.position : start;
        float t = 0f;

        while (t < 1f)
        {
            t = _time > 0f ? Mathf.Min(1f, t + Time.deltaTime / _time) : 1f;
            if (endIsMoving && endPosition != null)
                end = endPosition.transform.position;

            float k = Ease(t);
            transform.position = Vector3.Lerp(start, end, k);
            if (lerpScale)
                transform.localScale = Vector3.Lerp(startScale, endScale, k);

            if (t < 1f)
                yield return null;
        }

        lerping = null;
        OnLerpEnd.Invoke();
    }

    private float Ease(float t)
    {
        switch (lerpStyle)
        {
            case LerpStyle.SmootherEase:
                return t * t * t * (t * (6f * t - 15f) + 10f);
            default:
                return Mathf.Sin(t * Mathf.PI * 0.5f);
        }
    }
}
