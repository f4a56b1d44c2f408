using UnityEngine;
using UnityEngine.UI;

public class MapAnimeSmoke : MonoBehaviour
{
    private Image image;
    private RectTransform rect;
    private bool direction;
    public float alpha = 1;
    public float frequency = 1;
    public float speed = 1;
    public float move = 1;
    public float upcolor = 1;
    public float downcolor = 1;

    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(0, speed*Time.deltaTime, 0);

        // Translate moves along the object's own up axis, but the reset tests local Y against
        // move.
        if (transform.localPosition.y >= move)
        {
            // Assigning a Vector2 also zeroes local x and z.
            transform.localPosition = new Vector2(0, 0);
        }

        ColorFader();
    }

    void ColorFader()
    {
        direction = true;
        Color c = image.color;
        c.a = Mathf.Lerp(image.color.a, alpha, Time.deltaTime*frequency);
        image.color = c;

        Debug.Log("c.a = " + c.a);
        // While alpha stays at or below upcolor, the target is kept positive.
        if(c.a <= upcolor)
        {
            alpha = Mathf.Abs(alpha);
        }
        else if(c.a >= downcolor)
        {
            alpha = -Mathf.Abs(alpha);
        }
    }
}
