/*
 * Builds a horizontally paged grid of mission buttons and pages through it with tweened scrolling.
 * Init syncs the difficulty slider and loads the list. _LoadMissionList destroys the old buttons,
 * creates new ones in an interleaved order and resizes the content, which resets to page 0. The
 * arrow handlers tween the ScrollRect's horizontal position to a page fraction and lock both
 * buttons until _OnComplete. Update restores the buttons by page bounds whenever no tween runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class VSMissionSelectPanel : MonoBehaviour 
{
void Start()
{
    
}
    public Transform content;
    public int pageSizeX = 2;
    public int pageSizeY = 5;

    public ScrollRect scrollRect;
    public Button buttonMoveLeft;
    public Button buttonMoveRight;

    void _AddMission(int i)
    {
        var mission = VSMissionDefine.missionData.Get(i);

        var gameObject = Resources.Load("GUI/Prefab/MissionSelectButton") as GameObject;
        var newButton = GameObject.Instantiate(gameObject) as GameObject;
        newButton.transform.SetParent(content.transform);
        newButton.transform.localScale = Vector3.one;

        newButton.GetComponent<VSMissionSelectButton>().Init(i);
    }

    public void Init()
    {

        VSWorldData.missionPass.Check();

        buttonMoveLeft.onClick.AddListener(OnMoveLeft);
        buttonMoveRight.onClick.AddListener(OnMoveRight);

        var sliderDiff = GameObject.Find("SliderDiffcult");
        sliderDiff.GetComponent<Slider>().value = VSSetting.isHard ? 1 : 0;

        _LoadMissionList();
    }

    void _LoadMissionList()
    {
        // 销毁已有的mission对象
        for (int i = 0; i < content.transform.childCount; i++)
        {
            GameObject.DestroyObject(content.transform.GetChild(i).gameObject);
        }
        // Destroy only takes effect at frame end, so DetachChildren is what empties childCount at
        // once; _ResizeGridContent then counts only the new buttons.
        content.transform.DetachChildren();

        // 重新加载mission对象
        int pageSizeXAndY = pageSizeX * pageSizeY;
        // With the defaults there are 2 x 5 = 10 buttons per page and 40 / 10 = 4 pages.
        int pageMerge = 40 / pageSizeXAndY;
        // Children are added row by row across all pages. With the defaults the first row gets
        // missions 1, 2, 11, 12, 21, 22, 31 and 32, so a grid filling rows left to right shows
        // missions 1 to 10 on the first page.
        for (int y = 0; y < pageSizeY; y++)
            for (int j = 0; j < pageMerge; j++)
                for (int i = 0; i < pageSizeX; i++)
                {
                    _AddMission(j * pageSizeXAndY + i + 1 + y * pageSizeX);
                }

        _ResizeGridContent();

        inMoving = false;
    }

    int pageCount = 0; //总的竖向显示的页数（整个mission area内容分成多少页竖屏的内容）
    int curPage = 0;
    void _ResizeGridContent()
    {
        int pageSizeXAndY = pageSizeX * pageSizeY;
        float spacing = content.GetComponent<GridLayoutGroup>().spacing.x;
        float offsetX = content.GetComponent<GridLayoutGroup>().padding.left;
        float cellSizeY = content.GetComponent<GridLayoutGroup>().cellSize.y;
        float cellSizeX = content.GetComponent<GridLayoutGroup>().cellSize.x;

        int lineY = (int)(content.GetComponent<RectTransform>().sizeDelta.y / cellSizeY);

        // This is ceiling division: 40 buttons at 10 per page gives 4 pages, and 41 would give 5.
        pageCount = content.transform.childCount % pageSizeXAndY == 0 ? content.transform.childCount / pageSizeXAndY : content.transform.childCount / pageSizeXAndY + 1;
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(pageCount * (spacing + cellSizeX) * pageSizeX, content.GetComponent<RectTransform>().sizeDelta.y);

        curPage = 0;
        // (0, 1) is the left edge, matching curPage 0.
        scrollRect.normalizedPosition = new Vector2(0, 1);
    }

    void _OnUpdate(float value)
    {
        scrollRect.normalizedPosition = new Vector2(value, 1);
    }

    void _OnComplete()
    {
        inMoving = false;

        buttonMoveLeft.interactable = true;
        buttonMoveRight.interactable = true;
    }

    bool inMoving = false;
    public void OnMoveRight()
    {
        if (inMoving) return;
        if (pageCount <= 1) return;
        if (curPage >= pageCount - 1) return;

        // Page p maps to p / (pageCount - 1); with 4 pages, moving from page 1 to page 2 tweens to
        // 2/3. The pageCount <= 1 check above keeps the divisor from being zero.
        float value = 1f / (pageCount-1) * (curPage + 1);
        var hash = iTween.Hash("from", scrollRect.normalizedPosition.x, "to", value, "time", 0.2f, "onupdate", "_OnUpdate", "oncomplete", "_OnComplete");
        // Any tween still on this object is stopped, so only one ValueTo drives _OnUpdate.
        iTween.Stop(this.gameObject);
        iTween.ValueTo(this.gameObject, hash);

        inMoving = true;
        buttonMoveLeft.interactable = false;
        buttonMoveRight.interactable = false;

        curPage++;
    }

    public void OnMoveLeft()
    {
        if (inMoving) return;
        if (pageCount <= 1) return;
        if (curPage <= 0) return;

        float value = 1f / (pageCount - 1) * (curPage - 1);
        var hash = iTween.Hash("from", scrollRect.normalizedPosition.x, "to", value, "time", 0.2f, "onupdate", "_OnUpdate", "oncomplete", "_OnComplete");
        iTween.Stop(this.gameObject);
        iTween.ValueTo(this.gameObject, hash);

        inMoving = true;
        buttonMoveLeft.interactable = false;
        buttonMoveRight.interactable = false;

        curPage--;
    }

    public void Update()
    {
        // Skipped while a tween runs, so the lock set by the move handlers is not lifted early.
        if (!inMoving)
        {
            buttonMoveLeft.interactable = curPage > 0;
            buttonMoveRight.interactable = curPage < pageCount -1;
        }
    }

    public void OnDiffcultChange()
    {
        var sliderDiff = GameObject.Find("SliderDiffcult");
        var value = sliderDiff.GetComponent<Slider>().value;
        // Any slider value above 0 counts as hard. The rebuild that follows also returns the list
        // to the first page.
        if (value > 0)
        {
            VSSetting.isHard = true;
        }
        else
        {
            VSSetting.isHard = false;
        }

        _LoadMissionList();
    }
}
