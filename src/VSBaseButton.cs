/*
 * A clickable base slot. Init loads its icon from Resources by unit name and subscribes to the
 * shared fleet UI events, and OnDestroy removes those subscriptions. A press switches the prepare
 * screen to the base view and broadcasts the base name through onBaseChange. It then broadcasts
 * itself through onSelectSlotChange, so each subscribed slot repaints its frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class VSBaseButton : MonoBehaviour, IPointerDownHandler
{
    public Image imageIcon;             // 基地图标
    public Image imageSlotFrame;        // 基地槽位图
    bool isPlayer0;
    int slotIdx;
    string unitName = null;             // 基地名字（存储在本地的基地cfg表格里的Id栏的数据名）

    /// <summary>
    /// Init must run before the first press: OnPointerDown broadcasts unitName, and the frame only
    /// reacts once OnSlotChange is subscribed.
    /// </summary>
    public void Init(bool isPlayer0, string unitName)                             
    {
        // 基本信息
        this.unitName = unitName;
        this.isPlayer0 = isPlayer0;

        // 基地图标
        string path = "GUI/UnitIcon/" + unitName;
        imageIcon.sprite = Resources.Load<Sprite>(path);

        // event listener
        VSFleetUIEvent.onSelectSlotChange += OnSlotChange;
        VSFleetUIEvent.onBaseChange += OnBaseChange;
    }

    public void OnPointerDown(PointerEventData eventData)
    {

        // 选中当前Station

            // 切换到基地属性界面
            VSMissionPrepareMain.instance.SetUIActive(VSFleetInfo.ItemType.Base);

            // 显示基地详细信息
            VSFleetUIEvent.onBaseChange(unitName);

            // 顺便选中当前炮塔界面
            VSFleetUIEvent.onSelectSlotChange(this.gameObject);

            VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick, 1);
        

    }



    void OnBaseChange(string name)
    {

    }

    void OnDestroy()
    {
        VSFleetUIEvent.onSelectSlotChange -= OnSlotChange;
        VSFleetUIEvent.onBaseChange -= OnBaseChange;
    }

    /// <summary>
    /// The match is by GameObject identity, so only the slot that was pressed gets the active frame
    /// and every other subscriber resets to normal.
    /// </summary>
    void OnSlotChange(GameObject slot)
    {
        if (slot == this.gameObject)
        {
            imageSlotFrame.sprite = VSMissionPrepareMain.instance.panelFleetInfo.spriteSlotFrame2Active;
        }
        else
        {
            imageSlotFrame.sprite = VSMissionPrepareMain.instance.panelFleetInfo.spriteSlotFrame2Normal;
        }
    }
}
