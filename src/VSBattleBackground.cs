/*
 * Scatters star objects over the battle field once, at start. The field is walked in 200-unit
 * cells, and cells are skipped through a CibaProbability roll. Each kept cell spawns one to three
 * random star prefabs as children.
 */
using UnityEngine;

public class VSBattleBackground : MonoBehaviour {
    public GameObject[] starType;

    void Start() {
        if (starType.Length == 0)
            return;

        float left = -VSConst.battleFieldHalfX;
        float right = VSConst.battleFieldHalfX;
        float bottom = -VSConst.battleFieldHalfY;
        float top = VSConst.battleFieldHalfY;

        for (float i = left; i < right; i += 200) {
            for (float j = bottom; j < top; j += 200) {
                if (CibaProbability.New(100).Test(90))
                    continue;

                int starCount = 0;
                CibaProbability count = CibaProbability.New(100);
                // One roll is tested twice: passing Test(25) gives three stars, else passing
                // Test(35) gives two, else one.
                if (count.Test(25))
                    starCount = 3;
                else if (count.Test(35))
                    starCount = 2;
                else
                    starCount = 1;

                while (starCount > 0) {
                    starCount--;
                    GameObject starPrefab = starType[Random.Range(0, starType.Length)];
                    // Positions span 1000 units around the cell corner, so stars spill into
                    // neighbouring cells and past the field edges.
                    float x = Random.Range(i - 400, i + 600);
                    float y = Random.Range(j - 400, j + 600);
                    GameObject star = Object.Instantiate<GameObject>(starPrefab);
                    star.transform.SetParent(transform);
                    star.transform.position = new Vector3(x, y, transform.position.z);
                    // Integer Random.Range excludes its max, so the layer is 0, 1 or 2.
                    star.GetComponent<VSStar>().SetDepthLayer(Random.Range(0, 3));
                }
            }
        }
    }
}
