/*
 * Drifts a nebula sprite rightwards, wrapping it from x 1800 back to -1800, and pulses its alpha.
 */
using UnityEngine;

public class VSBattleNebula : MonoBehaviour {

    float speed;
    float x;
    float alpha;
    float r;
    void Awake () {
        speed = Random.Range(20f, 25f);
        x = transform.position.x;
        alpha = GetComponent<SpriteRenderer>().color.a;
        r = Random.Range(0f, 3f);
        transform.eulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
    }
	
	void Update () {
        // Unscaled time keeps it moving while paused; frames over 0.5 seconds are skipped to avoid
        // a jump.
        if (Time.unscaledDeltaTime > 0.5f)
            return;

        transform.position += new Vector3(speed * Time.unscaledDeltaTime, 0, 0);
        if (transform.position.x > 1800)
            transform.position = new Vector3(-1800, transform.position.y, transform.position.z);

        // PingPong over 3, divided by 3, runs from 0 to 1, so alpha swings between 0.35 and 0.7 of
        // its start value.
        float a = (0.35f + 0.35f * Mathf.PingPong(Time.time + r, 3) / 3);
        Color temp = GetComponent<SpriteRenderer>().color;
        temp.a = alpha * a;
        GetComponent<SpriteRenderer>().color = temp;
    }
}
