/*
 * Animates non-player units on the world map in one of three modes, checked in this order each
 * frame: wandering around the start point, crossing the map along x on a 45-second loop, or an
 * optional orbit followed, after a short random delay, by holding full hp and firing at
 * AttackTarget. Awake sets up the unit, the random delay and x offset, the line start position and
 * the first wander goal.
 */
using UnityEngine;

public class VSWorldMapUnitHelper : MonoBehaviour
{
    public int faction = 2;
    public bool showEngineFlame;
    public float moveRange = 300f;
    public Unit AttackTarget;
    public GameObject revolutionOrign;
    public int moveLine = 0;
    public bool revolutionDir = false;
    public float revolutionSpeed = 0f;

    public bool randomMove;

    float delay = 1f;

    Unit myUnit;

    float moveTimer = 0f;
    Vector3 _moveDest = new Vector3(0,0,0);
    float _stopTimer = 0f;
    float _moveOffset = 0f;
    Vector3 _orignPos;

    public void Awake() {
        myUnit = GetComponent<Unit> ();
        GetComponent<SimpleUnit>().Init(faction == 1 ? 0 : 1, name, 1, 0, faction, false);

        // Staggers the start of attacking by up to 0.75 s per unit.
        delay = Random.Range(0F, 0.75F);

        // Integer overload, so the offset is a whole number from -300 to 299.
        _moveOffset = Random.Range(-300, 300);
        if (moveLine != 0) {
            transform.position = new Vector3((moveLine > 0) ? -1300 + _moveOffset : 1300 + _moveOffset, transform.position.y, transform.position.z);
        }
        _orignPos = transform.position;
        if (randomMove) {
            _moveDest = VSUtils.Z(_orignPos + (Vector3)Random.insideUnitCircle * moveRange, transform.position.z);
            moveTimer = 15;
            _stopTimer = 0f;
        }
    }

    void OnDestroy() {
    }

    // Update is called once per frame
    void Update () {

        if (randomMove) {
            moveTimer -= Time.deltaTime;
            _stopTimer -= Time.deltaTime;
            Vector3 pos = transform.position;
            Vector3 dir = _moveDest - pos;
            dir.z = 0;
            // A new goal is picked every 15 s or on reaching the old one, followed by a 2.5 s stop
            // spent turning toward it.
            if (moveTimer < 0 || dir.sqrMagnitude < 0.001f) {
                moveTimer = 15;
                _stopTimer = 2.5f;
                _moveDest = VSUtils.Z(_orignPos + (Vector3)Random.insideUnitCircle * moveRange, transform.position.z);
                myUnit.mainFrame.flameCtrl.Stop(0);
                VSUtils.RotateToDir(_moveDest - pos, transform, 30);
            }
            if (_stopTimer <= 0f) {
                VSUtils.RotateToDir(dir, transform, 5);
                // Moves along its facing at 50 units a second while turning slowly, so the path
                // curves toward the goal.
                transform.position += 50 * Time.deltaTime * transform.up;
                myUnit.mainFrame.flameCtrl.Start(0);
                _stopTimer = 0f;
            } else {
                myUnit.mainFrame.flameCtrl.Stop(0);
                VSUtils.RotateToDir(_moveDest - pos, transform, 30);
            }

            // Returning here skips engine flame, line and attack handling while wandering.
            return;
        }
        if (showEngineFlame) {
            myUnit.mainFrame.flameCtrl.Start(0);
        }
        
        if (moveLine != 0) {
            moveTimer += Time.deltaTime;
            // Covers 3300 units in 45 s, about 73 a second, then jumps back to the start.
            moveTimer = Mathf.Repeat (moveTimer, 45);

            Vector3 posBegin = new Vector3((moveLine > 0) ? -1300 + _moveOffset : 1300 + _moveOffset, transform.position.y, transform.position.z);
            Vector3 posEnd = new Vector3((moveLine > 0) ? 2000 + _moveOffset : -2000 + _moveOffset, transform.position.y, transform.position.z);

            transform.position = Vector3.Lerp(posBegin, posEnd, moveTimer / 45f);
            return;
        }

        if (revolutionOrign) {
            if (revolutionDir) {
                transform.RotateAround(revolutionOrign.transform.position, new Vector3(0, 0, -1), revolutionSpeed * Time.deltaTime);
            } else {
                transform.RotateAround(revolutionOrign.transform.position, new Vector3(0, 0, -1), -revolutionSpeed * Time.deltaTime);
            }
        }
        
        delay -= Time.deltaTime;
        if (delay > 0) {
            return;
        }
        delay = 0;

        // Held at full hp every frame once the delay has passed.
        myUnit.curHp = myUnit.hp;
        if (AttackTarget != null) {
            myUnit.targetLocked = AttackTarget;
            myUnit.AimTarget(myUnit.targetLocked);
            myUnit.Fire(FireControl.Hold);

            myUnit.MoveTo(Vector3.zero);
            return;        
        }


    }

}
