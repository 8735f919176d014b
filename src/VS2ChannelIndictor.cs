using UnityEngine;

/// <summary>
/// Lane highlight shown while a base skill holds a lane (the defence field), in the colour of the
/// side that cast it.
/// </summary>
public class VS2ChannelIndictor : MonoBehaviour
{
    public void Show(bool isPlayer0)
    {
        gameObject.SetActive(true);
        Color c = isPlayer0 ? VS2BattleMain.instance.player0Color : VS2BattleMain.instance.enemy1Color;
        foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>())
        {
            // Each sprite keeps its own alpha.
            sr.color = VSUtils.Alpha(c, sr.color.a);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
