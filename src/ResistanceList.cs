/*
 * Stores final resistance percentages for five damage kinds. The indexer returns the entry of the
 * first set bit in the order Kinetic, Energy, Explosive, Particle, Quantum, or 0 if none is set.
 */
using VSDefine;

public class ResistanceList
{
	public float[] resistanceList = new float[5];

	public float this[DamageType type]
	{
		get
		{
			//可能是一种组合类型，暂时不叠加
			if((type&DamageType.Kinetic) != 0)
				return resistanceList[0];
			if((type&DamageType.Energy) != 0)
				return resistanceList[1];
			if((type&DamageType.Explosive) != 0)
				return resistanceList[2];
			if((type&DamageType.Particle) != 0)
				return resistanceList[3];
			if((type&DamageType.Quantum) != 0)
				return resistanceList[4];
			return 0f;
		}
	}
}
