/*
 * Launches background asteroids from two separate pools, each with its own endless coroutine that
 * starts after a random 0–3 s delay. In each round, one randomly picked asteroid is flown only if
 * it is idle. The coroutine then waits 5–12 s and, if something was launched, also until that
 * asteroid passes x 400.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VSEndlessAsteroidManager : MonoBehaviour
{
    public VSEndlessAsteroid[] group1;
    public VSEndlessAsteroid[] group2;

    void Awake()
    {
        StartCoroutine(_Create1(Random.Range(0, 3f)));
        StartCoroutine(_Create2(Random.Range(0, 3f)));
    }

    IEnumerator _Create2(float delay)
    {
        yield return new WaitForSeconds(delay);
        while (true)
        {
            // Stays null when the picked asteroid is already flying, so that round launches
            // nothing and skips the position wait.
            VSEndlessAsteroid last = null;
            int idx = Random.Range(0, group2.Length);
            for (int i = 0; i < group2.Length; i++)
            {
                if (group2[idx].inFly == false)
                {
                    last = group2[idx];
                    group2[idx].Fly();
                    break;
                }
            }
            yield return new WaitForSeconds(Random.Range(5, 12f));
            if (last != null)
            {
                // Polled every frame. The lambda captures this round's asteroid, which flies right
                // from its start toward the reset at x 1200.
                yield return new WaitUntil(() => last.transform.position.x > 400);
            }
        }
    }
    IEnumerator _Create1(float delay)
    {
        yield return new WaitForSeconds(delay);
        while (true)
        {
            // Same round logic as _Create2, applied to group1.
            VSEndlessAsteroid last = null;
            int idx = Random.Range(0, group1.Length);
            for (int i = 0; i < group1.Length; i++)
            {
                if (group1[idx].inFly == false)
                {
                    last = group1[idx];
                    group1[idx].Fly();
                    break;
                }
            }
            yield return new WaitForSeconds(Random.Range(5, 12f));
            if (last != null)
            {
                yield return new WaitUntil(() => last.transform.position.x > 400);
            }
        }
    }    
}
