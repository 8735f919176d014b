/*
 * Sets up and animates the endless-mode planet. Start applies the saved planet sprite and its halo
 * colour from plantsInfo, sizes the collider to the sprite, and creates child shadow and halo
 * sprites scaled from that radius. Update holds the shadow at the saved angle and the halo
 * unrotated while the planet spins slowly, and pulses the halo's alpha and the planet's
 * brightness.
 */
using UnityEngine;

public class VSEndlessPlanetHelper : MonoBehaviour
{
    /// <summary>
    /// In degrees per second, since Update multiplies it by deltaTime.
    /// </summary>
    const float rotateSpeed = 1;
    public GameObject shodowType;
    public GameObject haloType;
    /// <summary>
    /// Stays white when the saved sprite name matches no row in plantsInfo.
    /// </summary>
    public Color haloColor = Color.white;
    tk2dSprite spriteShadow;
    tk2dSprite spriteHalo;

    // Use this for initialization
    void Start ()
    {
        transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 360));
        // With no matching row, the authored sprite is kept as well.
        for (int i = 0; i < plantsInfo.GetLength(0); i++)
        {
            if (VSWorldData.endless.plantSpriteName == plantsInfo[i, 0])
            {
                haloColor = VSUtils.HexStrToColor(plantsInfo[i, 1]);
                GetComponent<tk2dSprite>().SetSprite(VSWorldData.endless.plantSpriteName);
            }
        }
        CircleCollider2D coll = GetComponent<CircleCollider2D>();
        // The radius is half the sprite's bounds width, so the overlays below scale with the
        // chosen planet.
        coll.radius = GetComponent<tk2dSprite>().GetBounds().extents.x;

        GameObject go = GameObject.Instantiate<GameObject>(shodowType);
        go.transform.SetParent(transform);
        go.transform.localPosition = new Vector3(0, 0, -0.05f);
        // The shadow scales by radius / 435 and the halo by radius / 215. For example, a radius of
        // 435 gives the shadow scale 1 and the halo about 2.02.
        go.transform.localScale = new Vector3(coll.radius / 435, coll.radius / 435, 1);
        spriteShadow = go.GetComponent<tk2dSprite>();
        spriteShadow.SetSprite("shadow" + VSWorldData.endless.plantShadowId);
        spriteShadow.transform.eulerAngles = new Vector3(0, 0, VSWorldData.endless.plantRotate);

        GameObject goHalo = GameObject.Instantiate<GameObject>(haloType);
        goHalo.transform.SetParent(transform);
        goHalo.transform.localPosition = new Vector3(0, 0, 0.05f);
        goHalo.transform.localScale = new Vector3(coll.radius / 215, coll.radius / 215, 1);
        spriteHalo = goHalo.GetComponent<tk2dSprite>();
    }
    /// <summary>
    /// Each row pairs a planet sprite name with the hex string that HexStrToColor turns into its
    /// halo colour.
    /// </summary>
    public static string[,] plantsInfo = new string[,] {
        { "3", "834929FF" },
        { "5", "38D2FFFF" },
        { "6", "35FFBCFF" },
        { "8", "FFFF80FF" },
        { "10", "C0472EFF" },
        { "13", "A594FFFF" },
        { "14", "D98F20FF" },
        { "15", "49C7C7FF" },
        { "17", "243069FF" },
        { "19", "1D60B6FF" },
        { "22", "B7464BFF" },
        { "23", "3581FFFF" },
        { "26", "C51FCAFF" },
        { "27", "0028BDFF" },
        { "30", "0CBABAFF" },
        { "32", "71B29FFF" },
        { "33", "C3C364FF" },
        { "36", "FFD363FF" },
        { "38", "E8761DFF" },
        { "40", "DA1B6EFF" },  
    };

    // Update is called once per frame
    void Update ()
    {
        // Both overlays are children of the spinning planet, so resetting their world angles every
        // frame cancels the parent's rotation.
        spriteShadow.transform.eulerAngles = new Vector3(0, 0, VSWorldData.endless.plantRotate);
        spriteHalo.transform.eulerAngles = new Vector3(0, 0, 0);
        {//光圈旋转
            transform.Rotate(new Vector3(0, 0, -rotateSpeed * Time.deltaTime));
        }
        {//光圈呼吸
            const float duration = 4;
            float ff = Mathf.PingPong(Time.time, duration);
            // ff runs from 0 to 1.5 over the 4 s ping-pong. Mathf.Lerp clamps t at 1, so the alpha
            // holds at 0.5 for the top third of each swing.
            ff = ff / duration * 1.5f;

            const float alphaMin = 0.2f;
            const float alphaMax = 0.5f;
            float a = Mathf.Lerp(alphaMin, alphaMax, ff);

            spriteHalo.color = VSUtils.Alpha(haloColor, a);
        }
        const float colorMin = 0.7f;
        const float colorMax = 0.825f;
        {//色度
            const float duration = 4;
            float ff = Mathf.PingPong(Time.time, duration);
            ff = ff / duration * 1.5f;
            // Same clamped curve, giving a grey tint between 0.7 and 0.825 for the planet.
            float a = Mathf.Lerp(colorMin, colorMax, ff);

            GetComponent<tk2dSprite>().color = new Color(a, a, a);
        }
    }
}
