/*
 * Holds a unit's visual model: Awake adds an "EffectNode" child, and New scales, tints and creates
 * child effects, caching SpriteAnim children for PlayAnim and IsAnimPlaying.
 */
using UnityEngine;

public class Model : MonoBehaviour
{
	[HideInInspector]
	public Collider2D mainCollider;

	public InfoModel infoModel;

	private SpriteAnim[] spriteAnims;

	[HideInInspector]
	public Transform effectOnOffNode;

	[HideInInspector]
	public Color color;

	protected void Awake()
	{
		var go = new GameObject("EffectNode");
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		effectOnOffNode = go.transform;
	}

	/// <summary>
	/// Scale multiplies the current localScale, so repeated calls compound; spriteAnims is filled
	/// only here, so New must run before PlayAnim.
	/// </summary>
	public void New(InfoModel infoModel, Color color, int faction, float scale, string skinName)
	{
		this.color = color;
		this.infoModel = infoModel;

		// 设置模型的缩放比例
		transform.localScale *= scale;

		SpriteColor[] scs = GetComponentsInChildren<SpriteColor>();
		
		for (int i = 0; i < scs.Length; i++)
		{
			scs[i].SetColor(color);
		}

		spriteAnims = GetComponentsInChildren<SpriteAnim>();
        
		EffectManager.CreateChildrenEffect(gameObject, faction);
	}

	/// <summary>
	/// animName is ignored; the first SpriteAnim found plays with argument 1.
	/// </summary>
	public void PlayAnim(string animName = "")
	{
		if (spriteAnims.Length > 0)
		{
			spriteAnims[0].PlayAnim(1);
		}
	}

	public bool IsAnimPlaying(string animName = "")
	{
		if (spriteAnims.Length > 0)
		{
			return spriteAnims[0].IsPlay();
		}

		return false;
	}

	public void Free() { }
}
