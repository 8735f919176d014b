/*
 * Drives the custom-unit button in battle: dragging it shows a build preview 400 units above the
 * pointer, highlights the channel area under that preview, and on release asks the building to
 * create its custom unit in that channel. Init must run first; it stores the building, creates the
 * hidden preview and loads the icon. After that, Update refreshes the icon, the count text and the
 * cooldown mask from the building every frame. The drag handlers share beginDrag and
 * _curSelectWay: OnBeginDrag arms a drag only when the unit is ready, OnDrag updates the chosen
 * channel, and OnEndDrag consumes it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//FU:[Encore]自定义单位按钮
class VS2BattleCustomUnitButton : MonoBehaviour
    , IDragHandler
    , IBeginDragHandler
    , IEndDragHandler
{    
    public Image imageFrame;
    public Image imageIcon;
    public Image imageCDMask;
    public Sprite spriteNormal;
    public Sprite spriteNoPoint;
    public Sprite spriteHighlight;
    public Text textCount;

    /// <summary>
    /// Preview object created once in Init and kept inactive except during an armed drag.
    /// </summary>
    GameObject buildShow;

    VS2PlayerBuilding building;
    /// <summary>
    /// Starts at -1, so the first _SetUnit call loads an icon for any other id.
    /// </summary>
    int _currentId = -1;
    bool beginDrag = false;
    public void Init(VS2PlayerBuilding building, int faction)
    {
        this.building = building;

        GameObject prefab = Resources.Load<GameObject>("Misc/UnitBuildShow");
        buildShow = GameObject.Instantiate<GameObject>(prefab);
        buildShow.gameObject.SetActive(false);
        // Placed at the origin and upright while hidden; OnBeginDrag moves it under the pointer
        // before showing it.
        buildShow.transform.position = new Vector3(0, 0, 0);
        buildShow.transform.up = Vector3.up;

        _SetUnit(building.currentCustomUnitId);
    }
    /// <summary>
    /// Returns early when the id is unchanged, so calling this from Update every frame reloads the
    /// sprite only on a change. Ids above zero load an icon named after the custom unit, and zero
    /// or less loads the none icon.
    /// </summary>
    void _SetUnit(int unitId)
    {
        if (_currentId == unitId)
        {
            return;
        }
        _currentId = unitId;
        if (unitId > 0)
        {
            string unitName = WorldData.customUnit.GetUnitName(unitId);
            string assetName = "GUI/CustomUnitIcon/" + unitName;
            imageIcon.sprite = Resources.Load<Sprite>(assetName);
        }
        else
        {
            string assetName = "GUI/CommonIcon/None";
            imageIcon.sprite = Resources.Load<Sprite>(assetName);
        }
    }

    /// <summary>
    /// Channel index under the preview, or -1 when there is none. It is reset at drag start and on
    /// every drag step, so a stale channel never survives a move off the areas.
    /// </summary>
    int _curSelectWay = -1;
    public void OnDrag(PointerEventData data)
    {
        if (beginDrag == false)
        {
            return;
        }
        Vector3 worldPos = tk2dCamera.Instance.ScreenCamera.ScreenToWorldPoint(data.position);
        Vector3 pos, pos0;

        // The hit test below uses this offset preview position rather than the pointer, so the
        // chosen channel is the one under the preview.
        pos0 = CibaMath.Z0(worldPos + new Vector3(0, 400, 0));
        buildShow.transform.position = pos0;
        pos = pos0;

        VS2BattleMain.instance.uiPlay.ShowChannelAreas();
        _curSelectWay = -1;
        // The mask 1 << 28 restricts the test to colliders on layer 28. A hit without a
        // VS2ChannelArea leaves the selection at -1.
        var coll = Physics2D.OverlapPoint(pos, 1 << 28);       
        if (coll != null && coll.GetComponent<VS2ChannelArea>())
        {
            coll.GetComponent<VS2ChannelArea>().Highlight(true);
            _curSelectWay = coll.GetComponent<VS2ChannelArea>().channelIdx;
        }
    }    

    /// <summary>
    /// Uses the channel from the last OnDrag. A drop outside every channel (-1) creates nothing,
    /// and in both cases the preview and the channel areas are hidden and the drag is disarmed.
    /// </summary>
    public void OnEndDrag(PointerEventData data)
    {
        if (beginDrag == false)
        {
            return;
        }
        Vector3 worldPos = tk2dCamera.Instance.ScreenCamera.ScreenToWorldPoint(data.position);
        buildShow.transform.position = CibaMath.Z0(worldPos + new Vector3(0, 400, 0));

        if (_curSelectWay >= 0)
        {
            building.CreateCustomUnit(_curSelectWay);
        }
        buildShow.gameObject.SetActive(false);

        VS2BattleMain.instance.uiPlay.HideChannelAreas();
        beginDrag = false;
    }

    /// <summary>
    /// If the unit isn't ready, beginDrag stays false and OnDrag and OnEndDrag ignore the whole
    /// gesture.
    /// </summary>
    public void OnBeginDrag(PointerEventData data)
    {
        if (building.isCustomUnitReady)
        {
            buildShow.gameObject.SetActive(true);
            Vector3 worldPos = tk2dCamera.Instance.ScreenCamera.ScreenToWorldPoint(data.position);
            buildShow.transform.position = CibaMath.Z0(worldPos + new Vector3(0, 400, 0));
            _curSelectWay = -1;
            beginDrag = true;
        }
    }

    /// <summary>
    /// Mask states: no unit gives an empty mask and the no-point frame. Joined, or ready and being
    /// dragged, gives a full cyan mask and the highlight frame. Ready and idle gives no mask.
    /// Otherwise a dark cooldown mask is filled by custsomUnitRatio.
    /// </summary>
    void Update()
    {
        _SetUnit(building.currentCustomUnitId);

        textCount.text = building.currentCustomUnitCount + "/" + building.customUnitCount;

        if (building.isNoneCustomUnit)
        {
            imageCDMask.fillAmount = 0;
            imageFrame.sprite = spriteNoPoint;
        }
        else
        {
            if (building.isCustomUnitJoined == true)
            {
                imageCDMask.color = new Color(0, 0.8f, 1, 0.4f);
                imageCDMask.fillAmount = 1;
                imageFrame.sprite = spriteHighlight;
            }
            else if (building.isCustomUnitReady)
            {
                if (beginDrag == true)
                {
                    imageCDMask.color = new Color(0, 0.8f, 1, 0.4f);
                    imageCDMask.fillAmount = 1;
                    imageFrame.sprite = spriteHighlight;
                }
                else
                {
                    imageCDMask.fillAmount = 0;
                    imageFrame.sprite = spriteNormal;
                }
            }
            else
            {
                imageFrame.sprite = spriteNoPoint;
                imageCDMask.color = new Color(0.15f, 0.15f, 0.15f, 0.7f);
                imageCDMask.fillAmount = building.custsomUnitRatio;
            }
        }
    }

    private enum State
    {
        SelectCount,
        Drag,
        None,
    }
}
