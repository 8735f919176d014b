using UnityEngine;

/// <summary>
/// Utility contract: initialised from a CibaChlCfg, freed, shows a message and calls the exit UI.
/// </summary>
public interface ICibaSystemUtils {
	void Init(CibaChlCfg cfg);
	void Free();

	void ShowMessage(string msg);
	void CallExitUI();
}
