/*
 * Drifts the object left at Speed units per second and, once its right edge passes -OuterBounds,
 * jumps it right so it re-enters from the right.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    public float OuterBounds = 21;
    public float Speed = 0.5f;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        var width = transform.GetComponent<Renderer>().bounds.size[0];
        // With OuterBounds 21 and width 2, the wrap happens below x -23 and shifts the object 44
        // units, to about x 21.
        if (transform.position.x < -1 * OuterBounds - width)
        {
            transform.Translate(Vector3.right * (OuterBounds * 2 + width));
        }
        else
        {
            transform.Translate(Vector3.left * (Speed * Time.deltaTime));
        }
    }
}
