/*
 * Runs a timed backup of one folder while backUping is set, which FileInteractor toggles on
 * trigger contact. Progress drives a slider and particles. When it completes, the success effect
 * is moved here and replayed, the folder is destroyed, and the objective's folder count drops by
 * one.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class fileController : MonoBehaviour
{
    public Slider backupIndicator;
    float elapsedTime;
    public float backupTime;
    public string FileName;
    public TextMeshProUGUI fileNameUI;
    public bool backUping;
    public ParticleSystem particles1, particles2;
    public GameObject circleIndicator, succesparticle;
    public ObjectiveController objective;
    // Start is called before the first frame update
    void Start()
    {
        // The slider range equals backupTime, so with backupTime 5, 2.5 seconds of contact shows
        // half.
        backupIndicator.maxValue = backupTime;
        fileNameUI.text = "//Folder Backup in process: " + FileName;
    }

    // Update is called once per frame
    void Update()
    {
        if (backUping)
        {
            circleIndicator.SetActive(true);
            backupIndicator.gameObject.SetActive(true);
            // elapsedTime is not reset when contact ends, so progress resumes where it stopped.
            elapsedTime += Time.deltaTime;
            particles1.emissionRate = 6;
            particles2.emissionRate = 6;
            backupIndicator.value = elapsedTime;
            if(elapsedTime >= backupTime)
            {
                // Deactivating first makes the reactivation restart the effect even if it is still
                // active.
                succesparticle.SetActive(false);
                succesparticle.transform.position = transform.position;
                succesparticle.GetComponent<AudioSource>().volume = 0.4f;
                succesparticle.SetActive(true);
                Destroy(gameObject);
                // The objective outlives this folder.
                objective.StartCoroutine(Shake());
                objective.folderAmmount -= 1;
            }
        }
        else
        {
            particles1.emissionRate = 0;
            particles2.emissionRate = 0;
            circleIndicator.SetActive(false);
        }
    }

    IEnumerator Shake()
    {
        cameraShaker.StartCameraShake(0.1f);
        yield return new WaitForSeconds(0.3f);
        cameraShaker.StopShake();
    }
}
