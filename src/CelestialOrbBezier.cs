/*
 * Moves an orb sprite along a quadratic Bezier arc from startingPoint to endingPoint while fading
 * the Background sprite's color. At each arc's end it flips between day and night, recolors the
 * orb and raises sunrise or sunset. count is the shared arc parameter from 0 to 1, and Start must
 * run first to fetch both renderers and the control point.
 */
using UnityEngine;

public class CelestialOrbBezier : MonoBehaviour
{
    public Vector3 startingPoint;
    public float curveFactor;
    public Vector3 endingPoint;
    public Color daySky = new Color(0.947f, 0.947f, 0.947f, 1f);
    public Color nightSky = Color.black;
    public GameObject Background;
    public float timeFactor = 0.2f;

    private float count;
    private Vector3 controlPoint;
    SpriteRenderer orbRenderer;
    SpriteRenderer skyBoxRenderer;
    bool isDay;

    Color yellow = Color.yellow;
    Color white = Color.white;

    void Start()
    {
        transform.localPosition = startingPoint;
        // The control point sits curveFactor above the chord's midpoint; start (-10,0,0), end
        // (10,0,0) and curveFactor 4 give (0,4,0), and the arc peaks at y 2 when count is 0.5.
        controlPoint = startingPoint + (endingPoint - startingPoint) / 2 + Vector3.up * curveFactor;
        orbRenderer = GetComponent<SpriteRenderer>();
        skyBoxRenderer = Background.GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (count < 1.0f)

        {
            // With timeFactor 0.2 one arc takes five seconds.
            count += timeFactor * Time.deltaTime;
            // isDay starts false, so the first arc brightens from nightSky to daySky and ends with
            // sunrise; day arcs then darken toward nightSky.
            skyBoxRenderer.color = isDay ? Color.Lerp(daySky, nightSky, count) : Color.Lerp(nightSky, daySky, count);

            Vector3 point1 = Vector3.Lerp(startingPoint, controlPoint, count);
            Vector3 point2 = Vector3.Lerp(controlPoint, endingPoint, count);

            transform.localPosition = Vector3.Lerp(point1, point2, count);
        }
        else
        {
            transform.localPosition = startingPoint;
            count = 0;
            isDay = !isDay;

            if (isDay)
            {
                orbRenderer.color = yellow;
                EventManager.TriggerSunrise();
            }
            else
            {
                orbRenderer.color = white;
                EventManager.TriggerSunset();
            }

            controlPoint = startingPoint + (endingPoint - startingPoint) / 2 + Vector3.up * curveFactor;
        }
    }
}
