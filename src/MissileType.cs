/*
 * Missile behaviour kinds, with Error at 0, so a default value reads as Error.
 */
using UnityEngine;

public enum MissileType {
	Error,
	Normal,

	Guide,
	Trace,
    GuideAuto,
}
