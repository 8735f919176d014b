/*
 * Tints a SpriteRenderer with a faction colour and toggles its visibility, with each step
 * overridable by subclasses.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteColor : MonoBehaviour
{
	public bool useFactionColor = true;

	protected Color _color;

	protected SpriteRenderer _renderer;

	public float whiteLerpWhenUseFactionColor;

	protected virtual void Awake()
	{
		this._renderer = base.GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Ignored unless useFactionColor is set, and it keeps the renderer's current alpha. For
	/// example, red with whiteLerpWhenUseFactionColor 0.5 becomes (1, 0.5, 0.5).
	/// </summary>
	public virtual void SetColor(Color color)
	{
		if (this.useFactionColor)
		{
			this._color = (this._renderer.color = VSUtils.Alpha(Color.Lerp(color, Color.white, this.whiteLerpWhenUseFactionColor), this._renderer.color.a));
		}
	}

	public virtual void Hide()
	{
		this._renderer.enabled = false;
	}

	public virtual void Show()
	{
		this._renderer.enabled = true;
	}
}
