/*
 * When this tutorial step activates, opens the world map menu through its panel.
 */
using UnityEngine;

public class Tutorial_OpenMenu : MonoBehaviour {
    public VSWorldMapMenuPanel panel;

    void OnEnable()
    {
        panel.OnClickMenuShow();
    }
}
