/*
 * Shows and handles a button that adds 10 to the research entry of the displayed item, saves it,
 * plays a chest sound and rebroadcasts the item so listeners refresh. MC_Show must be called
 * before any click to set the item; the button is hidden for, and also ignores, bases.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSFleetTestBpAddButton : MonoBehaviour
{
	#region Exposed_To_Editor
    public Button button;
    private VSGenericSource _source;
	#endregion

	#region UNITY
	void Awake()
	{
        button.onClick.AddListener(this.OnClick);
	}
	#endregion

    private void OnClick()
    {
        // Bases are also rejected here, not only hidden in MC_Show.
        if (this._source.type == GenericType.Base)
        {
            return;
        }

        VSWorldData.reserach.Add(this._source.genericName, 10);
        VSWorldData.reserach.Save();

        VSAudioPlayer.PlayOneShot(VSAudio.UIChestOpen);
        VSFleetUIEvent.onItemChange(this._source);
    }

    public void MC_Show(VSGenericSource source)
    {
        this._source = source;
        if (source.type == GenericType.Base)
        {
            button.gameObject.SetActive(false);
        }
        else
        {
            button.gameObject.SetActive(true);
        }
    }

}
