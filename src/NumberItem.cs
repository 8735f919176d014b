using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One damage number drawn by NumberDraw: its digit objects, age and drift direction.
/// </summary>
public class NumberItem
{
    public bool crit;
    public float timer;
    public Vector3 dir;
    public List<GameObject> numberList = new List<GameObject>();
}
