/*
 * Tracks player health in the range 0 to 1 and shows it on a fill image. Hits shake the camera. On
 * death it disables control and returns to scene 0 after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class playerStats : MonoBehaviour
{
    public float life = 1;
    Color damagedColor = Color.red;
    Color normalColor = Color.white;
    public Animator anim;
    public Image lifeIndicator;
    public tintDamage damageIcon;
    public bool isalive;
    public GameManager gm;
    public GameObject deathExplosion;
    // Start is called before the first frame update
    void Start()
    {
        isalive = true;
    }

    // Update is called once per frame
    void Update()
    {
        lifeIndicator.fillAmount = life;
        // Each hit removes 0.2, so starting from 1 the fifth hit brings life near 0, below the 0.1
        // threshold, and death starts.
        if (life > 0.1f)
        {

            isalive = true;
        } else if (isalive)
        {
            // Death clears isalive before its first yield, so this branch starts it only once.
            StartCoroutine("Death");
        }
    }

    public void getDamage()
    {
        damageIcon.getDagame();
        life -= 0.2f;
        StartCoroutine(GetDamaged());
    }

    IEnumerator GetDamaged()
    {
        cameraShaker.StartCameraShake(0.2f);
        yield return new WaitForSeconds(0.3f);
        cameraShaker.StopShake();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "win")
        {
            gm.changeScene(2);
        }
    }
    IEnumerator Death()
    {
        if (isalive)
        {
            Instantiate(deathExplosion, transform.position, Quaternion.identity);
        }
        isalive = false;
        // Disabling these stops movement and shooting input during the death animation.
        GetComponent<playerMovement>().enabled = false;
        GetComponent<shooting>().enabled = false;
        anim.SetBool("Death", true);
        yield return new WaitForSeconds(2);
        gm.FadeOut();
        gm.StartCoroutine("loadScene", 0);
    }
}
