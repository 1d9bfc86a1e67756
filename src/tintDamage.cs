using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the HUD's damage icon: a hit turns it red, then it eases back to white.
/// </summary>
public class tintDamage : MonoBehaviour
{
    Image icon;
    // Start is called before the first frame update
    void Start()
    {
        icon = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        icon.color = Color.Lerp(icon.color, Color.white, 2f * Time.deltaTime);
    }

    public void getDagame()
    {
        icon.color = Color.red;
    }
}
