/*
 * Delegate that reports a target change by name.
 */
using UnityEngine;


public delegate void TargetChangeEvent(string name);
