/*
 * Jitters an assigned camera's local position while a shared shake state is on. Because the flag
 * and amplitude are static, StartCameraShake and StopShake calls from any script drive every
 * instance at once.
 */
using UnityEngine;

public class cameraShaker : MonoBehaviour
{
    public GameObject camera;
    static bool isShaking;
    static float amplitude;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (isShaking)
        {
            camera.transform.localPosition = new Vector3(Random.RandomRange(-amplitude, amplitude), Random.RandomRange(-amplitude, amplitude), Random.RandomRange(-amplitude, amplitude));
        }
        else
        {
            // When idle, the offset is forced back to zero every frame.
            camera.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    public static void StartCameraShake(float amp)
    {
        amplitude = amp;
        isShaking = true;
    }

    public static void StopShake()
    {
        isShaking = false;
    }
}
