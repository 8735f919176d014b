/*
 * Holds Inspector references to the money, product-point, bill and fuel panels. It runs no logic
 * of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSAccountStatePanel : MonoBehaviour
{
    public GameObject panelMoney;
    public GameObject panelProductPoint;
    public GameObject panelBill;
    public GameObject panelFuel;

    void Start()
    {
    }
}
