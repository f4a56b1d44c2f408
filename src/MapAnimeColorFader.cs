/*
 * Pulses a UI Image's alpha on each fixed step: a target alpha climbs by 0.01 up to a ceiling set
 * by rand, then falls by 0.01 back to 0.2, and the image's own alpha eases toward that target.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapAnimeColorFader : MonoBehaviour
{
    private Image image;
    private bool direction;
    private float alpha = 0.2f;
    public float frequency = 1;
    public float rand = 1;
    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
    }

    // FixedUpdate is called at a fixed time step
    void FixedUpdate()
    {
        if(rand < 8)
        {  
            // The ceiling reduces to |1 - 0.1*rand|, so rand=1 gives 0.9; once direction is true,
            // this branch keeps running until alpha drops to 0.2.
            if(alpha >= Mathf.Abs(0.9f*rand-rand+1) || direction == true)
            {
                direction = true;
                alpha = alpha - 0.01f;
                Color c = image.color;
                // Lerp moves only a fraction deltaTime*frequency*3 of the gap each step, so the
                // visible alpha lags the target.
                c.a = Mathf.Lerp(image.color.a, alpha, Time.deltaTime*frequency*3);
                image.color = c;
                if(alpha <= 0.2f)
                {
                    direction = false;
                }
            }

            // On the step where alpha reaches 0.2, this block also runs and raises it by 0.01.
            if(direction == false)
            {
                alpha = alpha + 0.01f;
                Color c = image.color;
                c.a = Mathf.Lerp(image.color.a, alpha, Time.deltaTime*frequency*3);
                image.color = c;
            }
        }
        else
        {
            // For rand of 8 or more the ceiling is |1.6 - 0.1*rand|, e.g. 0.8 at rand=8.
            if(alpha >= Mathf.Abs(0.9f*rand-rand+1.6f) || direction == true)
            {
                direction = true;
                alpha = alpha - 0.01f;
                Color c = image.color;
                c.a = Mathf.Lerp(image.color.a, alpha, Time.deltaTime*frequency*3);
                image.color = c;
                if(alpha <= 0.2f)
                {
                    direction = false;
                }
            }

            if(direction == false)
            {
                alpha = alpha + 0.01f;
                Color c = image.color;
                c.a = Mathf.Lerp(image.color.a, alpha, Time.deltaTime*frequency*3);
                image.color = c;
            }

        }
    }
}
