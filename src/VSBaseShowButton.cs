/*
 * Keeps an icon in step with onBaseChange by loading the sprite named after the broadcast unit
 * from Resources. Init subscribes and OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSBaseShowButton : MonoBehaviour
{
    public Image imageIcon;

    public void Init()
    {
        VSFleetUIEvent.onBaseChange += OnBaseChange;
    }

    void OnDestroy()
    {
        VSFleetUIEvent.onBaseChange -= OnBaseChange;
    }
     
    public void OnBaseChange(string name)
    {
        string path = "GUI/UnitIcon/" + name;                        //FilePath : Assets/Resources/GUI/UnitIcon
        imageIcon.sprite = Resources.Load<Sprite>(path);
    }
}
