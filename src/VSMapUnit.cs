/*
 * Shows a map unit's floating name label and, for the player's unit, watches for contact with the
 * other units. Start gives the linked Unit an outline in its faction's main color. Each frame,
 * Update keeps the label above the unit. When data marks this unit as the player, Update also
 * checks each other child of unitsNode and loads the fleet battle scene for any child that is
 * close enough.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VSMapUnit : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [HideInInspector]
    public VSMapUnitsData.MapUnit data;

    private GameObject unitsNode;

    TextMesh textName;
    private float normalSize = 1.0f;
    private float focusSize = 1.25f;

    public Unit unit;

    public VSMapUnit Init(VSMapUnitsData.MapUnit data)
    {
        return this;
    }

    // Use this for initialization
    void Start()
    {
        RTEffectRenderer index = RTEffectRenderer.FindOrCreate(unit, RTEffectType.Outterline);
        index.color = Common.factions[unit.faction].mainColor;
        index.Show();
    }

    // Update is called once per frame
    void Update()
    {
        // The label sits 1.8 bound radii above the unit and one unit lower in z. Zeroing the euler
        // angles keeps the label upright even when the unit rotates.
        textName.transform.transform.position = unit.transform.position + new Vector3(0, unit.boundRadius * 1.8f, -1);
        textName.transform.eulerAngles = Vector3.zero;

        if (data.type == VSMapUnitsData.Type.Player)
        {
            int i;
            for (i = 0; i < unitsNode.transform.childCount; i++)
            {
                Transform child = unitsNode.transform.GetChild(i);
                if (gameObject == child.gameObject) { continue; }
                float unitRadius = unit.boundRadius;
                Vector3 offset = child.position - transform.position;
                // Zeroing z makes the contact test use only map-plane distance.
                offset.z = 0;
                // Squared distances are compared so no square root is needed. The limit
                // boundRadius² × 1.5 means contact happens within about 1.22 bound radii: a radius
                // of 10 gives a limit of 150, which is a distance of about 12.2.
                if (offset.sqrMagnitude < unitRadius * unitRadius * 1.5f)
                {
                    Player_EnterBattle(child.GetComponent<VSMapUnit>());
                }
            }
        }
    }

    private void Player_EnterBattle(VSMapUnit emenyUnit)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("VSFleet");
    }

    private void MC_HideNameText()
    {
        textName.gameObject.SetActive(false);
    }

    /// <summary>
    /// A size of 0 uses character size 8 and any positive size uses 2. A negative size keeps the
    /// current size, but the label is still shown.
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
