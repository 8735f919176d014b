/*
 * Plays the ring effect drawn over a mission icon when a mission starts. Init places and scales
 * the ring but leaves it hidden. Show then makes it visible, starts its sprite animation, spins
 * it, and fades its alpha from half to full through _OnUpdate.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class VSMissionClickEffect : MonoBehaviour
{
    tk2dSprite sprite;

    public VSMissionClickEffect Init(float r, Vector3 p)
    {
        // z is forced to 5 whatever offset is passed in.
        p.z = 5f;
        transform.localPosition = p;
        // The scale is r / 256 on both axes, so r = 128 gives a scale of 0.5.
        transform.localScale = new Vector3(r / 256, r / 256, 1);
        GetComponent<Renderer>().enabled = false;
        sprite = GetComponent<tk2dSprite>();
        return this;
    }

    public void Show()
    {
        GetComponent<Renderer>().enabled = true;
        GetComponent<tk2dSpriteAnimator>().Play();

        float min = 0.5f;
        sprite.color = new Color(1, 1, 1, min);
        iTween.RotateAdd(gameObject, iTween.Hash("z", 540, "time", 2f, "delay", 0, "space", Space.Self, "easetype", iTween.EaseType.linear));
        // iTween finds _OnUpdate by name and passes each interpolated value, so renaming that
        // method stops the fade. The fade takes 1 s, while the spin adds 540 degrees, one and a
        // half turns, over 2 s.
        iTween.ValueTo(gameObject, iTween.Hash("from", min, "to", 1, "onupdate", "_OnUpdate", "time", 1f));
    }

    void _OnUpdate(float v)
    {
        sprite.color = new Color(1f, 1f, 1f, v);
    }
}
