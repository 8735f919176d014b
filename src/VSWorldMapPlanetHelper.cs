/*
 * Decorates a world-map planet with a shadow and a halo sprite and animates it. Awake picks a
 * random facing and creates both children sized from the collider radius, taking the shadow sprite
 * and angle from static tables shared by every planet, so planets with the same shadowTypeId look
 * alike. Update spins the planet, keeps the shadow at its table angle and the halo unrotated,
 * pulses halo alpha and body brightness, and can orbit revolutionOrign.
 */
using UnityEngine;

public class VSWorldMapPlanetHelper : MonoBehaviour {

	public float rotateSpeed = 1f;

	public float colorMin = 0.7f;
	public float colorMax = 0.9f;

	public bool randomFace = true;

	public int shadowTypeId = 0;

	public bool rotateDir = false;
	public GameObject revolutionOrign = null;
	public bool revolutionDir = false;
	public float revolutionSpeed = 0f;

	public GameObject shodowType;
	public GameObject haloType;
	public Color haloColor = Color.white;

	private static int[] shadowDir;
	private static int[] shadowId;
	private static bool shadowInit = false;
	
	private tk2dSprite spriteShadow;
	private tk2dSprite spriteHalo;
	
	void Awake() {
		
		// Clamped so the index stays inside the shared tables; the tables hold only 8 entries
		// (0..7), so the upper bound is 7.
		shadowTypeId = Mathf.Clamp(shadowTypeId, 0, 7);
		if (!shadowInit) {
			// Built once per run for all planets: angles 0 to 359 and shadow sprite numbers 1 to
			// 4, since the integer Random.Range excludes its maximum.
			shadowDir = new int[] { Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360), 
										Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360),
										Random.Range(0, 360), Random.Range(0, 360)};
			shadowId = new int[] { Random.Range(1, 5), Random.Range(1, 5), Random.Range(1, 5), 
										Random.Range(1, 5), Random.Range(1, 5), Random.Range(1, 5), 
										Random.Range(1, 5), Random.Range(1, 5)};

			shadowInit = true;

		}

		if (randomFace) {
			transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
		}

		CircleCollider2D myCircle = GetComponent<CircleCollider2D>();
		GameObject shadow = (GameObject)Instantiate(shodowType);
		shadow.transform.SetParent(transform);
		shadow.transform.localPosition = new Vector3(0, 0, -0.05f);
		// Child scales follow the collider radius, so bigger planets get bigger shadows and halos.
		shadow.transform.localScale = new Vector3(myCircle.radius / 435f, myCircle.radius / 435f, 1);
		spriteShadow = shadow.GetComponent<tk2dSprite>();
		spriteShadow.SetSprite("shadow" + shadowId[shadowTypeId]);

		spriteShadow.transform.eulerAngles = new Vector3(0, 0, shadowDir[shadowTypeId]);

		GameObject halo = (GameObject)Instantiate(haloType);
		halo.transform.SetParent(transform);
		halo.transform.localPosition = new Vector3(0, 0, 0.05f);
		halo.transform.localScale = new Vector3(myCircle.radius / 215f, myCircle.radius / 215f, 1);
		spriteHalo = halo.GetComponent<tk2dSprite>();

	}

	// Update is called once per frame
	void Update () {
		// Children inherit the planet's spin, so their world angles are reset each frame to keep
		// the shadow direction fixed and the halo upright.
		spriteShadow.transform.eulerAngles = new Vector3(0, 0, shadowDir[shadowTypeId]);
		spriteHalo.transform.eulerAngles = new Vector3(0,0,0);
		if (rotateDir) {
			transform.Rotate(new Vector3(0, 0, rotateSpeed * Time.deltaTime));
		} else {
			transform.Rotate(new Vector3(0, 0, -rotateSpeed * Time.deltaTime));
		}

		// t runs from 0 to 1.5 and back over 8 s; Lerp clamps past 1, so alpha and brightness rise
		// for about 2.7 s, hold at their maximum until about 5.3 s, then fall.
		float t = Mathf.PingPong(Time.time, 4)/4 * 1.5f;
		float alphaHalo = Mathf.Lerp(0.2f, 0.5f, t);
		spriteHalo.color = VSUtils.Alpha(haloColor, alphaHalo);

		float colorBase = Mathf.Lerp(colorMin, colorMax, t);
		GetComponent<tk2dSprite>().color = new Color(colorBase, colorBase, colorBase);

		if (revolutionOrign) {
			if (revolutionDir) {
				transform.RotateAround(revolutionOrign.transform.position, new Vector3(0,0,-1), revolutionSpeed * Time.deltaTime);
			} else {
				transform.RotateAround(revolutionOrign.transform.position, new Vector3(0,0,-1), -revolutionSpeed * Time.deltaTime);
			}
		}
		
	}
}
