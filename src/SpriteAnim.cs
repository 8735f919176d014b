/*
 * Plays a frame animation on the attached SpriteRenderer through an Anim helper. Anim receives the
 * sprites, duration and transparency ramp once in Awake and is ticked from Update with the
 * renderer.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteAnim : MonoBehaviour
{
	public string animName = string.Empty;

	public bool autoPlay;

	public float intervalTime;

	public Sprite[] sprites;

	public string spriteSetPath;

	public float durationTime = 0.5f;

	public TransparentRamp transparentRamp;
	
	private SpriteRenderer _renderer;

	private Anim anim = new Anim();

	private void Awake()
	{
		this._renderer = base.GetComponent<SpriteRenderer>();
		if (this.spriteSetPath != null)
		{
			// Sprites assigned in the inspector take priority; the Resources path is used only
			// when the array is null or empty.
			if (this.sprites == null || this.sprites.Length == 0)
			{
				this.sprites = Resources.LoadAll<Sprite>(this.spriteSetPath);
			}
		}

        this.anim.Init(this.sprites, this.durationTime, this.transparentRamp);
	}

	private void Start()
	{
		if (this.autoPlay)
		{
			this.anim.Play(0, false, 0f);
		}
	}

	private void Update()
	{
		this.anim.OnUpdate(this._renderer);
	}

	public void PlayAnim(int loopTimes = 1)
	{
		this.anim.Play(loopTimes, false, 0f);
	}

	public void StopAnim()
	{
		this.anim.Stop();
	}

	public bool IsPlay()
	{
		return this.anim.isPlay;
	}
}
