using UnityEngine;

public class ObjectiveController : MonoBehaviour
{
    public float folderAmmount;
    public GameObject doorBlocker, secondHorde;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Exact comparison; folderAmmount must start at the folder count and only drop by whole
        // ones, or this never fires.
        if(folderAmmount == 0)
        {
            doorBlocker.SetActive(false);
            secondHorde.SetActive(true);
        }
    }
}
