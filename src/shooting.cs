/*
 * While Fire1 is held, it drives gun particle emission and camera shake and plays a shot sound at
 * limited intervals. Releasing the button stops the emission and the shake.
 */
using UnityEngine;

public class shooting : MonoBehaviour
{
    public ParticleSystem[] gunParticles;
    float shootingTime = 0.1f;
    bool isShooting;
    public float emisionRate, shake;
    public AudioClip shotSound;
    bool shotingSound;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            isShooting = true;
        }
        if (Input.GetButtonUp("Fire1"))
        {
            isShooting = false;
            cameraShaker.StopShake();
        }

        if (isShooting)
        {
            shootingTime -= Time.deltaTime;
            // Amplitude is shake divided by ten, so shake 1 gives 0.1.
            cameraShaker.StartCameraShake(shake/10);
            // The toggle lets the sound play only on every other frame, and only once shootingTime
            // is below zero, which leaves at least 0.08 seconds between shots.
            shotingSound = !shotingSound;
            if(shotingSound && shootingTime < 0)
            {
                GetComponent<AudioSource>().PlayOneShot(shotSound);
                shootingTime = 0.08f;
            }
            foreach (var gunParticle in gunParticles)
            {
                gunParticle.emissionRate = emisionRate;
            }
        }
        else
        {
            shotingSound = false;
            foreach (var gunParticle in gunParticles)
            {
                gunParticle.emissionRate = 0;
            }
        }
    }
}
