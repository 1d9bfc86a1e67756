/*
 * Moves the player from axis input with a CharacterController, turns the tank base toward the move
 * direction, and aims the turret at the point under the mouse.
 */
using UnityEngine;

public class playerMovement : MonoBehaviour
{
    CharacterController cc;
    public float speed;
    public GameObject turret;
    public GameObject tankBase;
    Camera cam;
    public GameObject reference;
    public Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponentInChildren<Animator>();
        cam = Camera.main;
        cc = GetComponent<CharacterController>();
    }

    // Update is called once per frame
    void Update()
    {
        //player base rotation
        var movement = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        Vector3.Slerp(transform.forward, movement, Time.deltaTime);
        // Normalizing keeps diagonal speed equal: input (1,0,1) has a length of about 1.41.
        cc.Move(movement.normalized * speed * Time.deltaTime);
        //gravity
        cc.Move(Vector3.up * -20 * Time.deltaTime);


        //controller
        if(Input.GetAxis("Vertical") != 0 || Input.GetAxis("Horizontal") != 0)
        {
            // At 60 fps the blend factor is about 0.83, so the base nearly snaps; input is nonzero
            // here, so LookRotation never gets a zero vector.
            tankBase.transform.localRotation = Quaternion.Slerp(tankBase.transform.localRotation, Quaternion.LookRotation(movement), 50f * Time.deltaTime);
            anim.SetBool("Run", true);
        }
        else
        {
            anim.SetBool("Run", false);
        }

        //turret rotation
        RaycastHit mouserRayHit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out mouserRayHit, 100f))
        {
            reference.transform.position = mouserRayHit.point;
            // The turret keeps its own height in the look target, so it turns only about the
            // vertical axis.
            turret.transform.LookAt(new Vector3(reference.transform.position.x, turret.transform.position.y, reference.transform.position.z));
        }
    }
}
