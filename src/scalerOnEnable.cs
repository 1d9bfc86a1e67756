/*
 * Plays a scale-in animation each time the object is enabled, multiplying its starting scale by a
 * curve sampled over the first second.
 */
using UnityEngine;

public class scalerOnEnable : MonoBehaviour
{
    public AnimationCurve anim;
    Vector3 initialScale;
    private float time;
    void OnEnable()
    {
        initialScale = transform.localScale;
        transform.localScale = new Vector3(anim.Evaluate(time) * initialScale.x, anim.Evaluate(time) * initialScale.y, anim.Evaluate(time) * initialScale.z);

    }

    void Update()
    {
        if (time < 1)
        {
            time += Time.deltaTime;
            transform.localScale = new Vector3(anim.Evaluate(time) * initialScale.x, anim.Evaluate(time) * initialScale.y, anim.Evaluate(time) * initialScale.z);
        }
    }
    void OnDisable()
    {
        // Restoring the scale keeps the next OnEnable from capturing a partly animated size.
        time = 0;
        transform.localScale = initialScale;
    }
}
