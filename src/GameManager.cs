using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public Animator fader;
    public GameObject Player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void FadeOut()
    {
        fader.SetTrigger("FadeOut");
    }

    public void changeScene(int scene)
    {
        // Started by name so it can be stopped with StopCoroutine using the same string.
        StartCoroutine("loadScene", scene);
    }

    /// <summary>
    /// Waits one second so the fade animation can play before the scene is replaced.
    /// </summary>
    public IEnumerator loadScene(int Scene)
    {
        FadeOut();
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene(Scene);
    }
}
