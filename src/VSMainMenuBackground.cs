/*
 * Scatters star objects over a grid behind the main menu at start. The grid spans x −1800 to 1600
 * and y −2500 to 2300 in steps of 200; each cell is skipped or filled with one to three random
 * star prefabs, each placed randomly around the cell and given a random depth layer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VSMainMenuBackground : MonoBehaviour
{

    public GameObject[] starType;

    // Use this for initialization
    void Start()
    {
        var minX = -1800;
        var maxX = 1800;
        var minY = -2500;
        var maxY = 2500;

        for (float x = minX; x < maxX; x += 200)
        {
            for (float y = minY; y < maxY; y += 200)
            {
                // A fresh probability object decides per cell; when its test passes, the cell gets
                // no stars.
                if (CibaProbability.New(100).Test(90))
                {
                    continue;
                }

                int count = 0;

                var prob = CibaProbability.New(100);
                // Both tests reuse one probability object: the first picks 3 stars, otherwise the
                // second picks 2, otherwise the cell gets 1.
                if (prob.Test(25))
                {
                    count = 3;
                }
                else if (prob.Test(35))
                {
                    count = 2;
                }
                else
                {
                    count = 1;
                }

                while (count > 0)
                {
                    --count;
                    var go = this.starType[UnityEngine.Random.Range(0, starType.Length)];
                    // Float Range here includes both ends, so a star lands in [x−400, x+600]; for
                    // the cell at x = 0 that is −400 to 600, and the same holds for y.
                    // Neighbouring cells' stars overlap.
                    var tx = UnityEngine.Random.Range(x - 400, x + 600);
                    var ty = UnityEngine.Random.Range(y - 400, y + 600);
                    var goInst = GameObject.Instantiate(go);
                    goInst.transform.SetParent(this.transform);
                    // The depth is kept from this object so every star stays on the background's
                    // plane.
                    goInst.transform.position = new Vector3(tx, ty, this.transform.position.z);
                    // The integer Range excludes 3, so the depth layer is 0, 1 or 2.
                    goInst.GetComponent<VSStar>().SetDepthLayer(UnityEngine.Random.Range(0, 3));
                }
            }
        }
    }
}
