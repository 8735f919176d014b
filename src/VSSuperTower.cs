/*
 * Parameterless delegate for merchant events.
 */
using UnityEngine;

#region declare
public delegate void OnMerchantEvent();
#endregion
