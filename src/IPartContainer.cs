using UnityEngine;

/// <summary>
/// Read-only star, level and Part view, and a slot that can get, take or put PartData.
/// </summary>
public interface IPartLevel {
	int star{
		get;
	}
	int level{
		get;
	}
	Part part {
		get;
	}
}

public interface IPartSlot {
	PartData Get();
	void Take();
	void Put(PartData partData);
}
