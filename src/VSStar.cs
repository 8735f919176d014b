/*
 * Animates one background star. Its core and halo fade in and out, and stars on depth layers 1 and
 * 2 drift across the field, wrapping at the battlefield edges. Awake takes the sprites' alpha as
 * the upper bounds. SetDepthLayer, given 0, 1 or 2, shrinks the star and sets its pulse period.
 * All stars share one static drift direction, so the drifting stars move together, and layer 2
 * moves three times as fast as layer 1.
 */
using System;
using UnityEngine;

public class VSStar : MonoBehaviour
{
    public SpriteRenderer m_Renderer;
    public SpriteRenderer m_HaloRenderer;
    float coreAlphaMin = 0.5f;
    float coreAlphaMax = 0.5f;
    float haloAlphaMin = 0.5f;
    float haloAlphaMax = 0.5f;
    /// <summary>
    /// Set by SetDepthLayer. A layer other than 0, 1 or 2 leaves both this value and the scale
    /// unchanged.
    /// </summary>
    float circle;
    int layer;
    /// <summary>
    /// The first star to wake picks the direction: x is ±1 and y is between -0.3 and 0.3, then the
    /// vector is normalized. For example, (1, 0.3) becomes about (0.958, 0.287).
    /// </summary>
    static Vector2 _moveDir;
    static bool _moveDirInit = false;
    float modeRate;

	private void Awake()
	{
		if (!_moveDirInit)
		{
			_moveDir = new Vector2((UnityEngine.Random.Range(0, 2) == 0) ? (1) : (-1), UnityEngine.Random.Range(-0.3f, 0.3f));
			_moveDir.Normalize();
			_moveDirInit = true;
		}

		modeRate = UnityEngine.Random.Range(0.5f, 1.5f);
		coreAlphaMax = m_Renderer.color.a;
		// The core dims to a third of its authored alpha and the halo to an eighth; a core alpha
		// of 0.9 pulses between 0.3 and 0.9.
		coreAlphaMin = coreAlphaMax / 3;
		haloAlphaMax = m_HaloRenderer.color.a;
		haloAlphaMin = haloAlphaMax / 8;

        float tmpScale = transform.localScale.x;
		float baseScaleRate = 1;
        // Outside the world map each star also gets a random extra scale from 0.3 to 1.2.
        if (!Common.isInWorldMap)
        {
            baseScaleRate = UnityEngine.Random.Range(0.3f, 1.2f);
            transform.localScale = new Vector3(baseScaleRate * tmpScale, baseScaleRate * tmpScale, 1);
        }

        // Running Update once applies the pulsed alpha before the first frame. layer is still 0
        // here, so the star does not move yet.
        Update();
    }

    public void SetDepthLayer(int l)
    {
        layer = l;
        // Each case multiplies the current scale, so calling this twice shrinks the star twice.
        // Layer 2 scales by 0.5 to 0.7 with a period of 0.5 to 1.5. Layer 1 scales by 0.4 to 0.8
        // with a period of 1 to 2. Layer 0 scales by 0.3 to 0.8 with a period of 2 to 4.
        switch(l)
        {
            case 2:
                {
                    float tmpScale = transform.localScale.x;
                    float scaleRate = UnityEngine.Random.Range(0.5f, 0.7f);
					transform.localScale = new Vector3(scaleRate * tmpScale, scaleRate * tmpScale, 1);
					circle = UnityEngine.Random.Range(0.5f, 1.5f);
                }
                break;
            case 1:
                {
                    float tmpScale = transform.localScale.x;
                    float scaleRate = UnityEngine.Random.Range(0.4f, 0.8f);
					transform.localScale = new Vector3(scaleRate * tmpScale, scaleRate * tmpScale, 1);
					circle = UnityEngine.Random.Range(1f, 2f);
                }
                break;
            case 0:
                {
                    float tmpScale = transform.localScale.x;
                    float scaleRate = UnityEngine.Random.Range(0.3f, 0.8f);
                    transform.localScale = new Vector3(scaleRate * tmpScale, scaleRate * tmpScale, 1);
                    circle = UnityEngine.Random.Range(2f, 4f);
                }
                break;
        }
    }

    // Use this for initialization
    void Start ()
    {
        _Set();
    }

    void Update()
    {
        if (Common.pause) { return; }

        _Set();
        if (layer > 0)
        {
            Vector3 pos = transform.position;
            if (layer == 2)
            {
                // Speeds are 12 and 4 units per second times modeRate (0.5 to 1.5), so layer 2
                // moves at 6 to 18 and layer 1 at 2 to 6; layer 0 never moves.
                pos += (Vector3)_moveDir * 12 * Time.deltaTime * modeRate;
            }
            else if (layer == 1)
            {
                pos += (Vector3)_moveDir * 4 * Time.deltaTime * modeRate;
            }
                        
            // Crossing an edge moves the star by the full width to the other side; with a half
            // width of 100, x = 101 becomes -99. Only one wrap is done per frame.
            if (pos.x > VSConst.battleFieldHalfX) pos.x -= VSConst.battleFieldHalfX * 2;
            if (pos.x < -VSConst.battleFieldHalfX) pos.x += VSConst.battleFieldHalfX * 2;
            if (pos.y > VSConst.battleFieldHalfY) pos.y -= VSConst.battleFieldHalfY * 2;
            if (pos.y < -VSConst.battleFieldHalfY) pos.y += VSConst.battleFieldHalfY * 2;
            transform.position = pos;
        }
    }

    void _Set()
    {
        // PingPong rises from 0 to circle and falls back, so the rate runs 0→1→0 every 2 × circle
        // seconds; with circle 2 at time 3, PingPong gives 1 and the rate is 0.5. Because
        // Time.time is shared, stars with the same period pulse in step.
        float PingPongRate = Mathf.PingPong(Time.time, circle) / circle;
        Color c = m_Renderer.color;
        c.a = Mathf.Lerp(coreAlphaMin, coreAlphaMax, PingPongRate);
        m_Renderer.color = c;

        c = m_HaloRenderer.color;
        c.a = Mathf.Lerp(haloAlphaMin, haloAlphaMax, PingPongRate);
        m_HaloRenderer.color = c;
    }
}
