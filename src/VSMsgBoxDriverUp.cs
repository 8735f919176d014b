/*
 * Fills the driver upgrade box for a source. It sets a title by source type, initialises one
 * VSDriverItem per stored slot, and marks the remaining child items disabled. Then it slides both
 * shells in. Update refreshes the blueprint count every frame from research data keyed by the
 * source's generic name.
 */
using UnityEngine;

public class VSMsgBoxDriverUp : MonoBehaviour
{
    public Transform panelDrivers;
    public Color[] qualityColor;
    public GameObject shellRight;
    public GameObject shellLeft;
    public UnityEngine.UI.Text textSourceName;
    public UnityEngine.UI.Text textBlueprintCount;

    VS2GenericSource _source;

    public void Init(VS2GenericSource source)
    {
        _source = source;

        var slotCount = 0;
        // Only Unit, BaseSkill and Turret set the title. Any other type keeps the previous text.
        switch (source.type)
        {
            case GenericType.Unit:
                textSourceName.text = CibaLocalization.GetCore("UnitAgent", source.genericName);
                break;

            case GenericType.BaseSkill:
                textSourceName.text = CibaLocalization.GetCore("Skill", source.genericName);
                break;

            case GenericType.Turret:
                textSourceName.text = CibaLocalization.GetCore("Unit", source.genericName);
                break;
        }

        var di = VSWorldData.driver.GetOrNew(source.genericName, source.type == GenericType.Unit);
        // panelDrivers needs at least as many children as there are stored slots, or GetChild
        // throws.
        foreach (var slot in di.drivers)
        {
            panelDrivers.GetChild(slotCount).gameObject.SetActive(true);
            panelDrivers.GetChild(slotCount).GetComponent<VSDriverItem>().Init(source, slot, qualityColor, slotCount);
            slotCount++;
        }
        // Leftover children are still activated, but InitDisable puts them in their disabled
        // state.
        for (; slotCount < panelDrivers.childCount; slotCount++)
        {
            panelDrivers.GetChild(slotCount).GetComponent<VSDriverItem>().InitDisable();
            panelDrivers.GetChild(slotCount).gameObject.SetActive(true);
        }

        VSAudioPlayer.PlayOneShot(VSAudio.UILoading);

        // MoveFrom starts each shell at the given local position and eases it back to its current
        // one over 0.6 s of unscaled time.
        iTween.MoveFrom(shellLeft, iTween.Hash(
            "position", new Vector3(-86f, 2f, 0f),
            "time", 0.6f,
            "ignoretimescale", true,
            "islocal", true,
            "easetype", iTween.EaseType.easeInExpo));

        iTween.MoveFrom(shellRight, iTween.Hash(
            "position", new Vector3(78f, 1f, 0f),
            "time", 0.6f,
            "ignoretimescale", true,
            "islocal", true,
            "easetype", iTween.EaseType.easeInExpo));
    }

    void Update()
    {
        textBlueprintCount.text = VSWorldData.reserach[_source.genericName].ToString();
    }
}
