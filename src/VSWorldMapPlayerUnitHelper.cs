/*
 * Drives the player's ship on the world map and keeps its place between scenes. Start restores a
 * saved position and heading from PlayerPrefs; MoveTo sets a goal that Update steers toward
 * through the unit until it is inside the stop radius, switching engine flames between moving and
 * idle. OnDestroy saves the current spot or, mid-move, the point where the ship would have
 * stopped.
 */
using UnityEngine;
using DG.Tweening;

public class VSWorldMapPlayerUnitHelper : MonoBehaviour {

	private const string perf_X = "_VSWorldMapPlayerUnitHelper_X";
	private const string perf_Y = "_VSWorldMapPlayerUnitHelper_Y";
	private const string perf_Rotate = "_VSWorldMapPlayerUnitHelper_Rotate";

	private Unit myUnit;
	private bool inMove;
	private Vector3 dest;
	private float destRadius;

	public void Reset() {
		transform.position = new Vector3(-410, 1250, -0.1f);
		transform.eulerAngles = new Vector3(0,0,0);
	}

	public void Awake() {
		myUnit = GetComponent<Unit> ();
		GetComponent<SimpleUnit>().Init (1, name, 1, 0, 1, false);
		myUnit.mainFrame.engine.moveSpeed = 300;
		myUnit.mainFrame.engine.rotateSpeed = 180;
		myUnit.GetComponent<SpriteRenderer>().color = new Color(0.65f, 0.65f, 0.65f, 1);
	}

	void Start() {
		float orignX = PlayerPrefs.GetFloat(perf_X, -10000);
		float orignY = PlayerPrefs.GetFloat(perf_Y, -10000);
		float orignRoate = PlayerPrefs.GetFloat(perf_Rotate, 0);
		// -10000 is the fallback for a missing save, so the ship keeps its scene position until
		// one exists.
		if (orignX >= -9999 && orignY >= -9999) {
			Vector3 v = transform.position;
			v.x = orignX;
			v.y = orignY;
			transform.position = v;
			transform.eulerAngles = new Vector3(0, 0, orignRoate);
		}
		myUnit.mainFrame.flameCtrl.Stop(0);
	}

	void OnDestroy() {
		if (!inMove) {
			PlayerPrefs.SetFloat(perf_X, transform.position.x);
			PlayerPrefs.SetFloat(perf_Y, transform.position.y);
			PlayerPrefs.SetFloat(perf_Rotate, transform.eulerAngles.z);
		} else {
			Vector3 stopDelta = dest - transform.position;
			float dist = stopDelta.magnitude;
			stopDelta.Normalize();
			// Saves the point destRadius short of the goal, e.g. at (0,0) heading for (100,0) with
			// radius 18 it stores (82,0).
			Vector3 stopDest = transform.position + stopDelta * (dist - destRadius);

			PlayerPrefs.SetFloat(perf_X, stopDest.x);
			PlayerPrefs.SetFloat(perf_Y, stopDest.y);
			PlayerPrefs.SetFloat(perf_Rotate, transform.eulerAngles.z);
		}
	}

	public void MoveTo(Vector3 dest, float destRadius) {
		this.dest = dest;
		// Stops at 90% of the given radius, e.g. 20 becomes 18.
		this.destRadius = destRadius * 0.9f;
		inMove = true;
	}

	void Update() {
		if (inMove) {
			myUnit.mainFrame.flameCtrl.Stop(2);
			myUnit.mainFrame.flameCtrl.Stop(3);
			
			if ((dest - transform.position).sqrMagnitude < destRadius * destRadius) {
				myUnit.mainFrame.flameCtrl.Stop(0);
				myUnit.MoveTo (Vector3.zero);
				inMove = false;
			} else {
				myUnit.mainFrame.flameCtrl.Start(0);
				myUnit.MoveTo (VSUtils.Z1(dest));
			}
		} else {
			myUnit.mainFrame.flameCtrl.Start(2);
			myUnit.mainFrame.flameCtrl.Start(3);
		}
	}

}
