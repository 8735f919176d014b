/*
 * Shows the source's star count by enabling that many leading children and disabling the rest,
 * clamped to the child count; 0 or fewer stars hides them all.
 */
using UnityEngine;

public class VSGenericInfo_StarPanel : MonoBehaviour
{
	public void MC_Show( VSGenericSource source )
	{
		int i = 0;
		for ( ; i < Mathf.Min(source.star, transform.childCount); i++)
		{
			transform.GetChild(i).gameObject.SetActive(true);
		}
		for ( ; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}
}
