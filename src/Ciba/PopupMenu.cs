using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A pop-up list (the ListView on the same object holds its items) opened by a ListViewItem, its
/// creator, and shown beside it. Menus opened from items of this menu are its sub-menus; hiding a
/// menu hides its sub-menus, and Hide (an item was chosen) closes the whole tree from the root.
/// </summary>
public class PopupMenu : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    const string prefabPath = "GUI/Prefab/PopupMenu";

    PopupMenu m_RootMenu;
    ListViewItem m_Creator;
    List<PopupMenu> m_SubMenus = new List<PopupMenu>();
    bool m_PointerIn;
    bool m_HidePending;

    public static PopupMenu Create(string name, float width, GameObject uiNode, PopupMenu rootMenu, ListViewItem creator)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load<GameObject>(prefabPath));
        go.name = name;
        go.transform.SetParent(uiNode.transform);
        go.transform.localScale = new Vector3(1, 1, 1);
        RectTransform rt = go.GetComponent<RectTransform>();
        if (rt != null)
        {
            rt.sizeDelta = new Vector2(width, rt.sizeDelta.y);
        }

        PopupMenu menu = go.GetComponent<PopupMenu>();
        if (menu == null)
        {
            menu = go.AddComponent<PopupMenu>();
        }
        menu.m_RootMenu = rootMenu;
        menu.m_Creator = creator;

        PopupMenu parent = creator.listView != null ? creator.listView.GetComponent<PopupMenu>() : null;
        if (parent != null)
        {
            parent.m_SubMenus.Add(menu);
        }

        go.SetActive(false);
        return menu;
    }

    /// <summary>
    /// Opens beside the creator (to its right).
    /// </summary>
    public void Show()
    {
        m_HidePending = false;
        Transform c = m_Creator.transform;
        RectTransform crt = c as RectTransform;
        float w = crt != null ? crt.rect.width * c.lossyScale.x : 0;
        transform.position = c.position + new Vector3(w, 0, 0);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Closes the menu tree this menu belongs to.
    /// </summary>
    public void Hide()
    {
        if (m_RootMenu != null && m_RootMenu != this)
        {
            m_RootMenu.Hide();
        }
        _HideTree();
    }

    /// <summary>
    /// The pointer left the creator: closes this menu next frame unless the pointer is then over it.
    /// </summary>
    public void TryHideWhenMouseLeaveCreator()
    {
        m_HidePending = true;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        m_PointerIn = true;
        m_HidePending = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        m_PointerIn = false;
    }

    void Update()
    {
        if (m_HidePending)
        {
            m_HidePending = false;
            if (!m_PointerIn)
            {
                _HideTree();
            }
        }
    }

    void _HideTree()
    {
        m_HidePending = false;
        m_PointerIn = false;
        foreach (PopupMenu sub in m_SubMenus)
        {
            if (sub != null)
            {
                sub._HideTree();
            }
        }
        gameObject.SetActive(false);
    }
}
