/*
 * Marks a mount point where a part can be plugged in, stating which part kinds it accepts and the
 * arc it covers. Each SlotLayer maps to a set of PartSub kinds. ShowRange and HideRange drive a
 * lazily created SlotRangeShow child that draws the arc from range and rotate.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Slot : MonoBehaviour
{
	public const float SLOT_RADIUS = 8f;
	private SlotRangeShow _rangeShow;
	public PartSub slotEnable = PartSub.WeaponLight;
	public SlotShowPosition showPosition;
	/// <summary>
	/// Arc width in degrees, centred on rotate; SlotRangeShow builds its fan from both values.
	/// </summary>
	public float range = 90f;
	public float rotate;
	/// <summary>
	/// The part currently plugged in; SlotRangeShow picks its colour by whether this is set.
	/// </summary>
	[HideInInspector]
	public Part partPlugin;
	private const int SlotInEditorLay = 30;
	/// <summary>
	/// Equals 1 &lt;&lt; 30, the mask form of SlotInEditorLay.
	/// </summary>
	private const int SlotInEditorLayMask = 1073741824;

	public bool ShowInLayer(SlotLayer slotLayer)
	{
		switch (slotLayer)
		{
		case SlotLayer.Weapon:
			return this.slotEnable == PartSub.WeaponHeavy || this.slotEnable == PartSub.WeaponLight;
		case SlotLayer.Module:
			return this.slotEnable == PartSub.ModuleNormal ;
		case SlotLayer.ModuleSkill:
			return this.slotEnable == PartSub.ModuleSkill;
		case SlotLayer.Defence:
			return (this.slotEnable == PartSub.ShieldGen || this.slotEnable == PartSub.ArmorBack || this.slotEnable == PartSub.ArmorLeft || this.slotEnable == PartSub.ArmorRight);
		default:
			return false;
		}
	}

	/// <summary>
	/// Does nothing if a BoxCollider2D already exists. Otherwise it adds a 16 by 16 box centred on
	/// the slot and moves the object to layer 30, the value of SlotInEditorLay.
	/// </summary>
	public void MC_SlotCreateCollider()
	{
		if (base.gameObject.GetComponent<BoxCollider2D>() != null)
		{
			return;
		}
		BoxCollider2D boxCollider2D = base.gameObject.AddComponent<BoxCollider2D>();
		boxCollider2D.size = new Vector2(16f, 16f);
		boxCollider2D.offset = Vector2.zero;
		base.gameObject.layer = 30;
	}

	public void ShowRange()
	{
		if (this._rangeShow == null)
		{
			// The prefab is loaded, instantiated and initialised once, and later calls reuse it.
			GameObject original = Resources.Load<GameObject>("Misc/SlotRangeShow");
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(original);
			gameObject.transform.parent = base.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			this._rangeShow = gameObject.GetComponent<SlotRangeShow>();
			this._rangeShow.Init(this);
		}
		this._rangeShow.Show();
	}

	public void HideRange(bool fade)
	{
		if (this._rangeShow != null)
		{
			this._rangeShow.Hide(fade);
		}
	}

	public void MC_SlotShow(Part p)
	{
	}

	public bool PluginTest(Part p)
	{
		Extend extend = p.GetComponent<Extend>();
		Weapon weapon = p.GetComponent<Weapon>();

			return false;
	}

	public bool couldModifyRotate()
	{
		return false;
	}

	/// <summary>
	/// Because of ExecuteInEditMode this also runs in the editor, and it switches off any
	/// Collider2D present on the slot.
	/// </summary>
	public void Awake()
	{
		if (base.GetComponent<Collider2D>() != null)
		{
			base.GetComponent<Collider2D>().enabled = false;
		}
	}
}
