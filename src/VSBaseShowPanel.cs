/*
 * Forwards Init to its single show button so that it starts following base changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VSBaseShowPanel : MonoBehaviour
{
    public VSBaseShowButton buttonTurretShow;

    bool isPlayer0;
    
    public void Init()
    {
        buttonTurretShow.Init();            //【手工挂载了】
    }
}
