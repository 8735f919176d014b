/*
 * Fades a glow sprite over a unit while dimming the unit sprite, using DOTween virtual tweens.
 * Init picks a faction-specific glow sprite and hides the glow. GlowStart fades the glow in and
 * the unit down to 40% brightness, then hides child objects whose names start with Light and, if
 * given a positive duration, hands off to Glow, which drives glow alpha along the glowShow curve.
 * GlowEnd reverses both fades and turns the Light children back on.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class UnitGlow : MonoBehaviour
{
    public SpriteRenderer spriteUnit;

    public SpriteRenderer spriteGlow;

    public AnimationCurve glowShow;

    /// <summary>
    /// Unit color captured in Awake; the dimming tweens scale this stored color, not the current
    /// one.
    /// </summary>
    private Color _orignColor;

    void Awake()
    {
        spriteGlow.color = VSUtils.Alpha(spriteGlow.color, 0f);
        _orignColor = spriteUnit.color;
    }

    public void Init(int faction)
    {
        // A non-zero defaultPartLooks selects a variant named after the current sprite plus an
        // underscore and that value; if the load returns null the current sprite stays.
        if(Common.factions[faction].defaultPartLooks != 0){
            string glowSpriteName = spriteGlow.sprite.name + "_" + Common.factions[faction].defaultPartLooks;
            Sprite glowSprite = Resources.Load<Sprite>("SimpleUnit/Sprite/UnitGlow" + glowSpriteName);
            if(glowSprite != null){
                 spriteGlow.sprite = glowSprite;
            }
        }
        spriteGlow.gameObject.SetActive(false);
    }

    public void GlowStart(float startDuration,float duration = -1)
    {
        spriteGlow.gameObject.SetActive(true);

        // Ends at the curve's value at 0, which is where Glow starts, so the handoff has no jump.
        DOVirtual.Float(0, glowShow.Evaluate(0), startDuration, (t) =>
        {
            spriteGlow.color = VSUtils.Alpha(spriteGlow.color, t);
        });

        DOVirtual.Float(1, 0.4f, startDuration, (t) =>
        {
            // The color is multiplied by t to dim it while alpha is forced to 1.
            spriteUnit.color = CibaColor.Alpha(_orignColor * t, 1);
        }).OnComplete(() =>
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).name.StartsWith("Light"))
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }

            if(duration > 0f){
                Glow(duration);
            }
        });

    }

    public void GlowEnd(float endDuration)
    {
        // Starts from the curve's value at 1, matching where Glow ends.
        DOVirtual.Float(glowShow.Evaluate(1), 0, endDuration, (t) =>
        {
            spriteGlow.color = VSUtils.Alpha(spriteGlow.color, t);
        }).OnComplete(() =>
        {
            spriteGlow.gameObject.SetActive(false);
        });

        DOVirtual.Float(0.4f, 1, endDuration, (t) =>
        {
            spriteUnit.color = CibaColor.Alpha(_orignColor * t, 1);
        }).OnComplete(() =>
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).name.StartsWith("Light"))
                {
                    transform.GetChild(i).gameObject.SetActive(true);
                }
            }
        });
    }

    public void Glow(float duration)
    {
        spriteGlow.gameObject.SetActive(true);

        // Alpha follows glowShow as curve time runs from 0 to 1 over duration; this tween alone is
        // tagged with the component as its DOTween id.
        DOVirtual.Float(0, 1f, duration, (t) =>
        {
            spriteGlow.color = VSUtils.Alpha(spriteGlow.color, glowShow.Evaluate(t));
        }).SetId(this);
    }
}
