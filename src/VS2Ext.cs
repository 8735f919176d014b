/*
 * The four subtypes an extend item can have.
 */
using UnityEngine;

public enum ExtendSubType {
	Structure,
	Decorate,
	Command,
	Thruster,
}
