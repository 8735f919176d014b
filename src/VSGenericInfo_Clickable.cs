/*
 * Empty marker type; touches on objects carrying it don't close the info popup.
 */
using UnityEngine;

public class VSGenericInfo_Clickable : MonoBehaviour
{
}
