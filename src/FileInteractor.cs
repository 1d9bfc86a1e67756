using UnityEngine;

public class FileInteractor : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The player's trigger toggles the folder's backup flag; the folder object needs the "file"
    /// tag and a fileController.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "file")
        {
            other.GetComponent<fileController>().backUping = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "file")
        {
            other.GetComponent<fileController>().backUping = false;
        }
    }
}
