/*
 * At start, greys the jump panel and its label when VSEndless.instance.isJump is set; otherwise
 * their authored colours stay.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSEndlessJumpButton : MonoBehaviour
{
    public Image panelImage;
    public Text textJump;
    
	void Start ()
    {
        if (VSEndless.instance.isJump == true)
        {
            panelImage.color = new Color(0.5f, 0.5f, 0.5f);
            textJump.color = new Color(0.5f, 0.5f, 0.5f);
        }
    }
}
