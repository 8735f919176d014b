/*
 * Holds per-slot settings that CreateChildrenEffect applies to the effect it builds.
 */
using UnityEngine;

public class EffectParams : MonoBehaviour
{
    public bool useColor = true;
    public Color color = Color.white;   //这是个配置项，所以不直接读effect.color，因为effect颜色已实际被改动
}
