using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates, registers and pools the units. Registered units are in allUnits and in their player's
/// list, which the target searches walk. A freed simple unit is taken out of the lists and hidden
/// on the next Update, then handed out again by a later create with the same name, player, level,
/// star and faction (the caller then Reinits its AI instead of adding one).
/// </summary>
public static class UnitManager
{
	static LinkedList<Unit> _allUnits = new LinkedList<Unit>();
	static Dictionary<int, LinkedList<Unit>> _playerUnits = new Dictionary<int, LinkedList<Unit>>();
	static List<Unit> _freed = new List<Unit>();
	static Dictionary<string, Stack<SimpleUnit>> _pool = new Dictionary<string, Stack<SimpleUnit>>();
	// The pool key each simple unit was made with (summoned units are not pooled).
	static Dictionary<SimpleUnit, string> _keys = new Dictionary<SimpleUnit, string>();

	public static LinkedList<Unit> allUnits
	{
		get { return _allUnits; }
	}

	/// <summary>
	/// Runs on every scene start: the units of the last scene are gone with it.
	/// </summary>
	public static void Init()
	{
		_allUnits.Clear();
		_playerUnits.Clear();
		_freed.Clear();
		_pool.Clear();
		_keys.Clear();
	}

	public static LinkedList<Unit> GetUnits(int playerId)
	{
		LinkedList<Unit> list;
		if (!_playerUnits.TryGetValue(playerId, out list))
		{
			list = new LinkedList<Unit>();
			_playerUnits.Add(playerId, list);
		}
		return list;
	}

	/// <summary>
	/// Every battle frame: units freed since the last call leave the lists (and simple units go to
	/// the pool); destroyed ones are dropped.
	/// </summary>
	public static void Update()
	{
		if (_freed.Count > 0)
		{
			for (int i = 0; i < _freed.Count; i++)
			{
				Unit u = _freed[i];
				if (u == null || u.state != UnitState.Free)
				{
					continue;
				}
				_Unreg(u);
				SimpleUnit su = u as SimpleUnit;
				string key;
				if (su != null && _keys.TryGetValue(su, out key))
				{
					su.gameObject.SetActive(false);
					Stack<SimpleUnit> stack;
					if (!_pool.TryGetValue(key, out stack))
					{
						stack = new Stack<SimpleUnit>();
						_pool.Add(key, stack);
					}
					stack.Push(su);
				}
			}
			_freed.Clear();
		}

		LinkedListNode<Unit> node = _allUnits.First;
		while (node != null)
		{
			LinkedListNode<Unit> next = node.Next;
			if (node.Value == null)
			{
				_allUnits.Remove(node);
			}
			node = next;
		}
		foreach (var list in _playerUnits.Values)
		{
			node = list.First;
			while (node != null)
			{
				LinkedListNode<Unit> next = node.Next;
				if (node.Value == null)
				{
					list.Remove(node);
				}
				node = next;
			}
		}
	}

	/// <summary>
	/// Called by Unit.Free once the unit's state is Free.
	/// </summary>
	public static void Free(Unit unit)
	{
		if (!_freed.Contains(unit))
		{
			_freed.Add(unit);
		}
	}

	#region Simple units

	public static SimpleUnit CreateSimpleUnit(int playerId, string name, int level, int star, int faction)
	{
		SimpleUnit su = _CreateSimpleUnit(playerId, name, level, star, faction, null);
		_Reg(su);
		return su;
	}

	/// <summary>
	/// isPlayer picks player 0 or 1; PlayerId, when 0 or more, names the player instead. A type
	/// other than 0 makes a show unit (menus, lobby) that is not registered.
	/// </summary>
	public static SimpleUnit CreateSimpleUnit(bool isPlayer, string name, int level = 1, int star = 0, int faction = 0, int type = 0, int PlayerId = -1)
	{
		int playerId = PlayerId >= 0 ? PlayerId : (isPlayer ? 0 : 1);
		SimpleUnit su = _CreateSimpleUnit(playerId, name, level, star, faction, null);
		if (type == 0)
		{
			_Reg(su);
		}
		return su;
	}

	/// <summary>
	/// Bases, turrets and the units shown on menus: made like the others but not registered, so
	/// no search finds them through the manager.
	/// </summary>
	public static SimpleUnit CreateSimpleUnitNoReg(int playerId, string name, int level, int star, int faction)
	{
		return _CreateSimpleUnit(playerId, name, level, star, faction, null);
	}

	public static SimpleUnit CreateSimpleUnitNoReg(bool isPlayer, string name, int level, int star, int faction)
	{
		return _CreateSimpleUnit(isPlayer ? 0 : 1, name, level, star, faction, null);
	}

	/// <summary>
	/// A summoned unit takes its characteristics from its summoner.
	/// </summary>
	public static SimpleUnit CreateSimpleUnitSummoned(int playerId, string name, int level, int star, int faction, Unit summoner)
	{
		SimpleUnit su = _CreateSimpleUnit(playerId, name, level, star, faction, summoner);
		_Reg(su);
		return su;
	}

	static SimpleUnit _CreateSimpleUnit(int playerId, string name, int level, int star, int faction, Unit summoner)
	{
		// A pooled unit of the same kind comes back with full hp, Borning.
		Stack<SimpleUnit> stack;
		if (summoner == null && _pool.TryGetValue(_PoolKey(playerId, name, level, star, faction), out stack))
		{
			while (stack.Count > 0)
			{
				SimpleUnit pooled = stack.Pop();
				if (pooled == null)
				{
					continue;
				}
				pooled.gameObject.SetActive(true);
				pooled.Reinit();
				return pooled;
			}
		}

		GameObject prefab = Resources.Load<GameObject>("SimpleUnit/" + name);
		if (prefab == null)
		{
			Debug.LogError("UnitManager: no SimpleUnit prefab " + name);
			return null;
		}
		GameObject go = Object.Instantiate(prefab);
		SimpleUnit su = go.GetComponent<SimpleUnit>();
		if (su == null)
		{
			su = go.AddComponent<SimpleUnit>();
		}
		su.Init(playerId, name, level, star, faction, summoner != null, summoner);
		if (summoner == null)
		{
			_keys[su] = _PoolKey(playerId, name, level, star, faction);
		}
		return su;
	}

	#endregion

	/// <summary>
	/// A player-designed unit from its saved design.
	/// </summary>
	public static CustomUnit CreateCustomUnit(int playerId, int customUnitId, int faction)
	{
		GameObject go = new GameObject("CustomUnit_" + customUnitId);
		CustomUnit cu = go.AddComponent<CustomUnit>();
		cu.Init(customUnitId, faction, playerId);
		_Reg(cu);
		return cu;
	}

	static void _Reg(Unit u)
	{
		if (u == null)
		{
			return;
		}
		_freed.Remove(u);
		if (!_allUnits.Contains(u))
		{
			_allUnits.AddLast(u);
		}
		LinkedList<Unit> list = GetUnits(u.playerId);
		if (!list.Contains(u))
		{
			list.AddLast(u);
		}
	}

	static void _Unreg(Unit u)
	{
		_allUnits.Remove(u);
		foreach (var list in _playerUnits.Values)
		{
			list.Remove(u);
		}
	}

	static string _PoolKey(int playerId, string name, int level, int star, int faction)
	{
		return name + "|" + playerId + "|" + level + "|" + star + "|" + faction;
	}
}
