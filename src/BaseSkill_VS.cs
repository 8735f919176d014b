/*
 * Enums for how a skill is triggered and whether it is casting, cooling down or ready.
 */
using UnityEngine;
using UnityEngine.Events;

public enum SkillMode {
	Active,
	TriggerCast,
	SustainedCast,
	Passive,
	Special,
}

public enum SkillState {
	Casting,
	Cooldown,
	Ready,
}

