/*
 * Delegate raised with a VSGenericSource when a target item changes.
 */
using UnityEngine;
using UnityEngine.Events;

public delegate void TargetItemChangeEvent(VSGenericSource s);
