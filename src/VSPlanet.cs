/*
 * Holds a planet's look on the map. Init stores the planet data, picks the faction's main color,
 * and writes the planet's name into the label. The two label methods hide the name or show it at a
 * chosen size.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 星球脚本
/// </summary>
public class VSPlanet : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public TextMesh textName;

    public const float DEFAULT_SIZE = 350;

    PlanetData m_PlanetData;
    Color m_FactionColor;

    public void Init(PlanetData data)
    {
        m_PlanetData = data;
        // Checking the key first avoids a KeyNotFoundException; an unknown faction falls back to
        // gray.
        if (Common.factions.ContainsKey(m_PlanetData.faction))
        {
            m_FactionColor = Common.factions[m_PlanetData.faction].mainColor;
        }
        else
        {
            m_FactionColor = Color.gray;
        }
        textName.text = data.name;
    }

    private void OnDestroy()
    {
    }

    private void Update()
    {
    }

    private void MC_HideNameText()
    {
        textName.gameObject.SetActive(false);
    }

    /// <summary>
    /// A size of 0 uses character size 8 and any positive size uses 2. A negative size keeps the
    /// current size but still shows the label.
    /// </summary>
    private void MC_ShowNameText(int size)
    {
        if (size == 0)
        {
            textName.characterSize = 8;
        }
        else if (size > 0)
        {
            textName.characterSize = 2;
        }
        textName.gameObject.SetActive(true);
    }

    public void OnPointerUp(PointerEventData data)
    {
    }

    public void OnPointerDown(PointerEventData data)
    {
    }
}
