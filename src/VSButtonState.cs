/*
 * Keeps a button's child label and light image in step with the sibling Button's interactable
 * flag, which Update checks every frame. Awake records the starting colors so the interactable
 * branch can restore them. The other branch tints both and turns off the light's VSBreathLight.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSButtonState : MonoBehaviour 
{
    Image light;
    Text text;
    Color _colorOldLight;
    Color _colorOldText;


    private void _State()
    {
        if (GetComponent<Button>().interactable)
        {
            if (light)
            {
                light.color = _colorOldLight;
                light.GetComponent<VSBreathLight>().enabled = true;
            }
            if (text)
            {
                text.color = _colorOldText;
            }
        }
        else
        {
            if (light)
            {
                // Multiplying a Color by a float also scales alpha: (0.7, 1, 0.7, 1) * 0.9 gives
                // (0.63, 0.9, 0.63, 0.9).
                light.color = new Color(0.7f, 1f, 0.7f) * 0.9f;
                light.GetComponent<VSBreathLight>().enabled = false;
            }
            if (text)
            {
                // Alpha is scaled too, so the label both darkens and fades to 70%.
                text.color = _colorOldText * 0.7f;
            }
        }
    }

    void Awake () 
    {
        text = transform.GetChild(0).GetComponent<Text>();
        if (text)
        {
            _colorOldText = text.color;
        }

        if (light)
        {
            _colorOldLight = light.color;
        }
        
        _State();
    }

    void Update ()
    {
        _State();
	}
}
