/*
 * Drifts a nebula sprite rightward on unscaled time, wrapping from x 1400 back to -1300. It is
 * tinted with the saved nebula colour, and its alpha pulses between 0.245 and 0.49 (0.7 × 0.35 to
 * 0.7 × 0.7).
 */
using UnityEngine;

public class VSEndlessNebula : MonoBehaviour
{
    float speed;
    float x;
    float alpha;
    float r;

    // Use this for initialization
    void Start ()
    {
        GetComponent<SpriteRenderer>().color = VSUtils.HexStrToColor(VSWorldData.endless.colorNebulaColor);
        speed = UnityEngine.Random.Range(7f, 11f);
        x = transform.position.x;
        alpha = 0.7f;
        // Random phase offset, so separate nebulae pulse out of step.
        r = UnityEngine.Random.Range(0f, 3f);

        transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f));
    }

    // Update is called once per frame
    void Update()
    {
        // Skips frames longer than 0.5 s, so a long stall doesn't move the nebula in one large
        // step.
        if (Time.unscaledDeltaTime > 0.5f)
            return;
        
        transform.position += new Vector3(speed * Time.unscaledDeltaTime, 0, 0);
        if (transform.position.x > 1400)
        {
            transform.position = new Vector3(-1300, transform.position.y, transform.position.z);
        }
        // PingPong over 3 s returns 0 to 3, so deltaAlpha runs from 0.35 to 0.7.
        float deltaAlpha = 0.35f + 0.35f * Mathf.PingPong(Time.time + r, 3) / 3;

        Color c = GetComponent<SpriteRenderer>().color;
        c.a = alpha * deltaAlpha;
        GetComponent<SpriteRenderer>().color = c;
    }    
}
