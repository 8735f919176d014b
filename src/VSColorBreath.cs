/*
 * Exposes circle, color1 and color2 for the inspector; its Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSColorBreath : MonoBehaviour
{
    public float circle = 3;
    public Color color1 = Color.white;
    public Color color2 = Color.white;

    void Update()
    {
    }
}
