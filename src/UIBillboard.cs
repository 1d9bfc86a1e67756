using UnityEngine;

public class UIBillboard : MonoBehaviour
{
    GameObject cam;
    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        // Copies the camera's facing, not looking at it, so UI stays parallel to the screen
        // without skewing.
        transform.forward = cam.transform.forward;
    }
}
