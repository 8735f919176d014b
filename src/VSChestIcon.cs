/*
 * Turns a tap on a mission's chest icon into a chest dialog, using the mission id that Init stored
 * earlier. When the pointer is released, the dialog opens and the world map is hidden. Opening the
 * chest marks it as opened, hides the icon and saves the mission data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class VSChestIcon : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public VSWorldMapMenuPanel panel;

	bool clickStart;
	float clickTimer;

	int _missionId;
	bool _isHardMode;

	public void Init(int missionId, bool isHardMode)
	{
		_isHardMode = isHardMode;
		_missionId = missionId;
	}
	
	public void OnPointerDown(PointerEventData data)
	{
		clickStart = true;
		clickTimer = 0;
	}
	
	public void OnPointerUp(PointerEventData data)
	{
		string missionName = transform.parent.name;

		if (clickTimer > 0.5f) return;

		// A release more than 3 pixels from the press point (a squared distance over 9) counts as
		// a drag and opens nothing.
		if ((data.position - data.pressPosition).sqrMagnitude > 9f) return;

		Dictionary<ModalDialogExitCode, ModalDialogExitCallback> callbacks = new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
        callbacks.Add(ModalDialogExitCode.YES, VSWorldMapMenuPanel.instance.ShowWorldMapObjects);
        var box = CibaModalDialogManager.ShowOld("MessageBoxChest", callbacks);
        VSWorldMapMenuPanel.instance.HideWorldMapObjects();

		box.GetComponent<VSChestPanel>().InitMission(() =>
		{
			VSWorldData.missionPass.SetChestOpened(_missionId);
			gameObject.SetActive(false);
			VSWorldData.missionPass.Save();
		}, _missionId);
	}
}
