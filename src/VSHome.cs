/*
 * Keeps spawning area-of-effect blasts around the object it is attached to for as long as that
 * object lives. Start launches three copies of the same endless coroutine, and each copy keeps its
 * own random timer, so the blasts overlap.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class VSHome : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        StartCoroutine(_ExplodeEffect());
        StartCoroutine(_ExplodeEffect());
        StartCoroutine(_ExplodeEffect());
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator _ExplodeEffect()
    {
        while (true)
        {
            // Each copy waits 0.5 to 2 seconds, which averages 1.25 s, so the three copies
            // together give roughly 2.4 blasts per second.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2f));

            AttackInfo info = new AttackInfo();
            // With integer arguments Random.Range excludes the maximum, so the radius falls
            // between 175 and 224.
            info.aoeRadius = UnityEngine.Random.Range(175, 225);

            // The point is random within a sphere the size of the collider radius, then raised 100
            // units in y.
            Vector3 pos = transform.position + UnityEngine.Random.insideUnitSphere * GetComponent<CircleCollider2D>().radius + new Vector3(0, 100, 0);
            BulletManager.CreateAOE("AOE", pos.Z0(), info, GetComponent<Unit>(), GetComponent<Unit>().faction, GetComponent<Unit>().playerId);
        }
    }
}
