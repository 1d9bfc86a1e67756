using UnityEngine;

public class playerFollow : MonoBehaviour
{
    public GameObject Player;
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Exponential follow: with speed 5 at 60 fps it closes about 8% of the gap each frame.
        transform.position = Vector3.Lerp(transform.position, Player.transform.position, Time.deltaTime * speed);
    }
}
