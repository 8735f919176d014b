/*
 * Background asteroid that rests at its scene position until Fly gives it a random sprite, angle,
 * spin and drift. Update then moves it until x passes 1200, returns it to its start and clears
 * inFly, so it can be launched again.
 */
using UnityEngine;

public class VSEndlessAsteroid : MonoBehaviour
{
    public Sprite[] sprites;
    public int groupId = 0;
    float _rotateSpeed;
    Vector3 _orignPos;
    Vector3 _vec = new Vector3();
    public bool inFly;
    // Use this for initialization
    void Awake ()
    {
        _orignPos = transform.position;
        inFly = false;
	}
    public void Fly()
    {
        int idx = UnityEngine.Random.Range(0, sprites.Length);
        GetComponent<SpriteRenderer>().sprite = sprites[idx];
        transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 360));

        // Sprites 0–4 spin at 10–19 and drift at 20–39. Later sprites spin at 40–59 and drift at
        // 60–89. Integer Random.Range excludes the upper bound, and y drifts up or down by 2–4.
        _rotateSpeed = idx <= 4 ? UnityEngine.Random.Range(10, 20) : UnityEngine.Random.Range(40, 60);
        _vec.x = idx <= 4 ? UnityEngine.Random.Range(20, 40) : UnityEngine.Random.Range(60, 90);
        _vec.z = 0;
        _vec.y = UnityEngine.Random.Range(0, 2) == 0 ? UnityEngine.Random.Range(2, 5) : -UnityEngine.Random.Range(2, 5);

        inFly = true;
    }
    // Update is called once per frame
    void Update ()
    {
        if (inFly == true)
        {
            transform.Rotate(new Vector3(0, 0, -_rotateSpeed * Time.deltaTime));
            transform.position += Time.deltaTime * _vec;
            if (transform.position.x > 1200)
            {
                inFly = false;
                transform.position = _orignPos;
            }
        }        
    }
}
