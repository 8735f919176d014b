using UnityEngine;

/// <summary>
/// Contract for anything whose effect can be started and stopped.
/// </summary>
public interface IStartStopEffect{
	void StopEffect();
	void StartEffect();
}
