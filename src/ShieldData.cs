/*
 * Dodge check result kinds, and an interface that tests a circle given by a center and a radius.
 */
using UnityEngine;

public enum DodagResult {
	Succ,
	Already,
	NoResultNow,
}

public interface IDodagable {
	DodagResult CheckDodagSucc(Vector3 center, float r);
}
