/*
 * Boss AI with no behaviour of its own beyond VSUnitAI.
 */
using UnityEngine;

public class VSUnitAI_BossH3 : VSUnitAI
{

}
