/*
 * Builds a list of item GameObjects cloned from a prefab under a content object, keeps the
 * content's height in step with its child count, and lets each item run a callback or open a popup
 * menu when pressed. ListView finds its content object in Awake, so items are created after that.
 * Each create method parents a clone there, attaches or reuses a ListViewItem, records it and
 * resizes the content. ResizeContent picks grid or vertical sizing and then resets the scroll
 * position. Each ListViewItem is then set up through Init or InitPopup, which hook its StdButton
 * events to a callback or a submenu.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class ListView : MonoBehaviour
{
    [HideInInspector]
    public GameObject viewContent;                      //滚动列表的内容面板
    /// <summary>
    /// Prefab that CreateItem and CreateItemButton clone and that CreateItemWithPool requests from
    /// the pool; its name is the base of each item's GameObject name.
    /// </summary>
    public GameObject itemButtonType;
    /// <summary>
    /// Set once in Awake: true when the content has a GridLayoutGroup, so sizing uses cell size and
    /// column count instead of the VerticalLayoutGroup and LayoutElement heights.
    /// </summary>
    protected bool gridLayout;

    /// <summary>
    /// Returns the live list itself, so callers see later additions and removals.
    /// </summary>
    public List<ListViewItem> items
    {
        get { return m_Items; }
    }

    private List<ListViewItem> m_Items = new List<ListViewItem>();         //可滚动的条目列表

    /// <summary>
    /// viewContent stays null until this runs, so creating items before Awake throws.
    /// </summary>
    protected void Awake()
    {
        if(GetComponent<ScrollRect>())
        {
            viewContent = GetComponent<ScrollRect>().content.gameObject;
        }
        else
        {
			viewContent = gameObject;
        }

        gridLayout = viewContent.GetComponent<GridLayoutGroup>() != null;
    }

    /// <summary>
    /// DestroyImmediate takes effect at once, so the resize that follows already counts one child
    /// fewer.
    /// </summary>
    public void Remove(ListViewItem item)
    {
        GameObject itemObject = item.gameObject;

        GameObject.DestroyImmediate(itemObject);

        ResizeContent(itemObject);

        m_Items.Remove(item);
    }

    public void Clear()
    {
        foreach (ListViewItem item in m_Items)
        {
            GameObject.Destroy(item.gameObject);
        }

        // Destroy only takes effect at the end of the frame, so detaching now makes childCount
        // zero for the resize; with no children the vertical height becomes padding top minus
        // spacing.
        viewContent.transform.DetachChildren();

        ResizeContent(null);

        m_Items.Clear();
    }

    /// <summary>
    /// Same steps as Clear, but the objects are handed to CibaGameObjectPool instead of destroyed;
    /// pairs with CreateItemWithPool.
    /// </summary>
    public void ClearWithPool()
    {
        foreach (ListViewItem item in m_Items)
        {
            CibaGameObjectPool.Free(item.gameObject);
        }

        viewContent.transform.DetachChildren();

        ResizeContent(null);

        m_Items.Clear();
    }

    /// <summary>
    /// Matches on GameObject name, which CreateItemButton sets to "&lt;prefab&gt;.&lt;itemName&gt;"
    /// while CreateItem gives every item the bare prefab name, so that name changes all such items
    /// at once; each match needs a StdButton.
    /// </summary>
    public void SetItemInteractable(string name, bool interactable)
    {
        foreach(ListViewItem item in m_Items)
        {
            if(item.name == name)
            {
                item.GetComponent<StdButton>().interactable = interactable;
            }
        }
    }

    /// <summary>
    /// Compares against the typeRemark given by Init or InitPopup; items never set up have a null
    /// typeRemark.
    /// </summary>
    public void SetItemInteractableByTypeRemark(string typeRemark, bool interactable)
    {
        foreach(ListViewItem item in m_Items)
        {
            if(item.typeRemark == typeRemark)
            {
                item.GetComponent<StdButton>().interactable = interactable;
            }
        }
    }

    /// <summary>
    /// The returned item has no callback or typeRemark until Init or InitPopup is called on its
    /// ListViewItem.
    /// </summary>
    public GameObject CreateItem()
    {
        GameObject go = (GameObject)Instantiate(itemButtonType);

        go.transform.SetParent(viewContent.transform);
        // SetParent keeps world scale by default, so the local scale is reset to stop a scaled
        // canvas from resizing the clone.
        go.transform.localScale = new Vector3(1, 1, 1);

        go.name = itemButtonType.name;

        ListViewItem item = go.GetComponent<ListViewItem>();
        if (item == null)
        {
            item = go.AddComponent<ListViewItem>();
        }

        item.listView = this;
        m_Items.Add(item);

        ResizeContent(go);

        return go;
    }

    /// <summary>
    /// Same steps as CreateItem, but a pooled object may already carry a ListViewItem, which is
    /// reused rather than replaced.
    /// </summary>
    public GameObject CreateItemWithPool()
    {
        GameObject go = CibaGameObjectPool.Get(itemButtonType);

        go.transform.SetParent(viewContent.transform);
        go.transform.localScale = new Vector3(1, 1, 1);

        go.name = itemButtonType.name;

        ListViewItem item = go.GetComponent<ListViewItem>();
        if (item == null)
        {
            item = go.AddComponent<ListViewItem>();
        }

        item.listView = this;
        m_Items.Add(item);

        ResizeContent(go);

        return go;
    }

    public ListViewItem CreateItemButton(string itemName)
    {
        GameObject go = (GameObject)Instantiate(itemButtonType);

        go.transform.SetParent(viewContent.transform);
        go.transform.localScale = new Vector3(1, 1, 1);

        go.name = itemButtonType.name + "." + itemName;

        // Find with a plain name looks only at direct children, so the label is filled only when
        // one is named "Text".
        if (go.transform.Find("Text"))
        {
            Text txtItemName = go.transform.Find("Text").GetComponent<Text>();
            txtItemName.text = itemName;
        }

        ListViewItem item = go.GetComponent<ListViewItem>();
        if (item == null)
        {
            item = go.AddComponent<ListViewItem>();
        }

        item.listView = this;
        m_Items.Add(item);

        // Calls a sizing helper directly instead of ResizeContent, so unlike CreateItem this
        // leaves the scroll position unchanged.
        if (gridLayout) _ResizeGridContent(go); else _ResizeVerticalContent(go);

        return item;
    }

    /// <summary>
    /// Loads a fixed prefab from Resources on each call instead of using itemButtonType, and names
    /// the clone "&lt;prefab&gt;_&lt;itemName&gt;".
    /// </summary>
    public ListViewItem CreateTextButton(string itemName)
    {
        GameObject prefab = Resources.Load<GameObject>("GUI/Prefab/ItemTextButton");
        GameObject go = (GameObject)Instantiate(prefab);

        go.transform.SetParent(viewContent.transform);
        go.transform.localScale = new Vector3(1, 1, 1);

        go.name = prefab.name + "_" + itemName;

        Text txtItemName = go.transform.Find("Text").GetComponent<Text>();
        txtItemName.color = new Color(169/255f, 221/255f, 253/255f);
        txtItemName.text = itemName;

        ListViewItem item = go.GetComponent<ListViewItem>();
        if (item == null)
        {
            item = go.AddComponent<ListViewItem>();
        }

        item.listView = this;
        m_Items.Add(item);

        if (gridLayout) _ResizeGridContent(go); else _ResizeVerticalContent(go);

        return item;
    }

    void Start()
    {
    }

    /// <summary>
    /// button is the item just added or removed and gives the vertical row height; null makes the
    /// vertical sizing read the first child instead.
    /// </summary>
    public void ResizeContent(GameObject button = null)
    {
        if (gridLayout)
        {
            _ResizeGridContent(button);
        }
        else
        {
            _ResizeVerticalContent(button);
        }

        // normalizedPosition (1,1) is the top for vertical scrolling and the right end for
        // horizontal scrolling.
        ScrollRect scrollRect = GetComponent<ScrollRect>();
        if (scrollRect)
            scrollRect.normalizedPosition = new Vector2(1, 1);
    }

    void _ResizeVerticalContent(GameObject button)
    {
        float height;

        if (button == null)
        {
            if (viewContent.transform.childCount > 0)
            {
                // ERROR: 这时候很有可能listview还没有Awake
                height = viewContent.transform.GetChild(0).GetComponent<LayoutElement>().minHeight; //第一个元素可能被Disable了
            }
            else
            {
                height = 0;
            }
        }
        else
        {
            height = button.GetComponent<LayoutElement>().minHeight;
        }

        float gap = viewContent.GetComponent<VerticalLayoutGroup>().spacing;
        float marginTop = viewContent.GetComponent<VerticalLayoutGroup>().padding.top;

        // Height = childCount × (spacing + row height) − spacing + padding top; 3 rows of
        // minHeight 80 with spacing 10 and padding top 20 give 3 × 90 − 10 + 20 = 280. Only top
        // padding and only the height change.
        viewContent.GetComponent<RectTransform>().sizeDelta = new Vector2(viewContent.GetComponent<RectTransform>().sizeDelta.x, viewContent.transform.childCount * (gap + height) - gap + marginTop);
    }

    void _ResizeGridContent(GameObject button)
    {
        float height = viewContent.GetComponent<GridLayoutGroup>().cellSize.y; //使用cell高度自动调整Content高度，这样content的尺寸才可以设定，不然将默认全铺满

        float gapY = viewContent.GetComponent<GridLayoutGroup>().spacing.y;
        float marginTop = viewContent.GetComponent<GridLayoutGroup>().padding.top;

        GridLayoutGroup grid = viewContent.GetComponent<GridLayoutGroup>();
        // Columns that fit = floor((width − horizontal padding + spacing.x) / (cell width +
        // spacing.x)), one spacing added since n cells need n − 1 gaps; width 500, padding 20,
        // spacing 10, cell 100 give 490 / 110 = 4.
        int maxColums = (int)((viewContent.GetComponent<RectTransform>().rect.width - grid.padding.horizontal + grid.spacing.x) / (grid.cellSize.x + grid.spacing.x));

        // Rows = childCount / columns rounded up; 9 children in 4 columns make 3 rows, and with
        // cell height 100, spacing 10, padding top 5 the height is 3 × 110 − 10 + 5 = 325.
        viewContent.GetComponent<RectTransform>().sizeDelta = new Vector2(viewContent.GetComponent<RectTransform>().sizeDelta.x,
            ((viewContent.transform.childCount % maxColums == 0 ? viewContent.transform.childCount / maxColums : viewContent.transform.childCount / maxColums + 1)) * (gapY + height) - gapY + marginTop);
    }
}

public class ListViewItem : MonoBehaviour
{
    public delegate void Callback(ListViewItem viewItem, object data);

    [HideInInspector]
    public ListView listView;

    public bool popup { get; protected set; }
    public object data { get; protected set; }
    public Callback callback { get; protected set; }
    public string typeRemark { get; protected set;}
    public PopupMenu popupMenu { get; protected set; }

    /// <summary>
    /// clickOrDrag true runs the callback on onClick, false on onPress; data and callback are
    /// stored even when there is no StdButton to hook.
    /// </summary>
    public void Init(string typeRemark, object data, bool clickOrDrag, Callback callback)
    {
        popup = false;
        this.typeRemark = typeRemark;

        this.data = data;
        this.callback = callback;

        if (GetComponent<StdButton>())
        {
            if (clickOrDrag)
            {
                GetComponent<StdButton>().onClick.AddListener(OnAction);
            }
            else
            {
                GetComponent<StdButton>().onPress.AddListener(OnActionPress);
            }
        }
    }

    /// <summary>
    /// Clears data and creates a submenu with this item as its creator; clickOrEnter true opens it
    /// on click, false opens it on pointer enter and asks it to hide on pointer leave.
    /// </summary>
    public PopupMenu InitPopup(string popupName, float width, GameObject uiNode, PopupMenu rootMenu, bool clickOrEnter)
    {
        popup = true;
        this.typeRemark = popupName;

        this.data = null;
        popupMenu = PopupMenu.Create(popupName, width, uiNode, rootMenu, this);

        if (GetComponent<StdButton>())
        {
            if (clickOrEnter)
            {
                GetComponent<StdButton>().onClick.AddListener(OnActionPopup);
            }
            else
            {
                GetComponent<StdButton>().onEnter.AddListener(OnActionPopup);
                GetComponent<StdButton>().onLeave.AddListener(OnActionPopupCannel);
            }
        }

        return popupMenu;
    }

    void OnAction()
    {
        if (callback != null)
            callback(this, data);

        // Hides a PopupMenu on the list's own object, so choosing an entry closes the menu it sits
        // in.
        if (listView.GetComponent<PopupMenu>())
        {
            listView.GetComponent<PopupMenu>().Hide();
        }
    }

    void OnActionPress(bool press)
    {
        // Calls with press false return at once; only press true runs the callback and closes the
        // menu.
        if (!press)
            return;

        if (callback != null)
            callback(this, data);

        if (listView.GetComponent<PopupMenu>())
        {
            listView.GetComponent<PopupMenu>().Hide();
        }
    }

    void OnActionPopup()
    {
        popupMenu.Show();
    }

    void OnActionPopupCannel()
    {
        popupMenu.TryHideWhenMouseLeaveCreator();
    }
}
