/*
 * Buff versus debuff kind, and a parameterless change-notification delegate.
 */
using UnityEngine;

public enum BuffType{
	Buf,
	Debuf,
}

public delegate void OnBuffChange();
