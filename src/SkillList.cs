/*
 * Holds the live Skill objects built from SkillInfo entries and forwards per-frame update, reinit
 * and free calls to each one. Add merges a SkillInfoList into the list so that each skill name
 * keeps its highest-star instance.
 */
using System;
using System.Collections.Generic;

public class SkillList
{
	protected List<Skill> skills = new List<Skill>();

	public SkillList()
	{
	}

	public void Clear()
	{
		this.skills.Clear();
	}

	public void Update()
	{
		foreach (Skill skill in this.skills)
		{
			skill.OnUpdate();
		}
	}

	public int Count()
	{
		return this.skills.Count;
	}

	/// <summary>
	/// Returns the first exact name match, or null.
	/// </summary>
	public Skill Get(string name)
	{
		return this.skills.Find((Skill s) => s.name == name);
	}

	/// <summary>
	/// Returns the first skill whose name contains the text, in list order.
	/// </summary>
	public Skill GetLike(string name)
	{
		return this.skills.Find((Skill s) => s.name.Contains(name));
	}

	public void Reinit()
	{
		this.skills.ForEach(delegate(Skill s)
		{
			s.Reinit();
		});
	}

	public void Free()
	{
		this.skills.ForEach(delegate(Skill s)
		{
			s.Free();
		});
	}

	public void Add(Unit u, Part p, SkillInfoList skillInfos)
	{
		foreach (SkillInfo skillInfo in skillInfos.skillInfos)
		{
			bool keepExisting = false;
			// Walks backwards so that RemoveAt does not shift entries not yet visited. An existing
			// star-2 skill is replaced by a star-3 info, but kept against a star-2 or lower one.
			for (int i = this.skills.Count - 1; i >= 0; i--)
			{
				if (this.skills[i].name == skillInfo.name)
				{
					if (this.skills[i].star < skillInfo.star)
					{
						this.skills.RemoveAt(i);
					}
					else
					{
						keepExisting = true;
						break;
					}
				}
			}
			if (!keepExisting)
			{
				Skill skill = SkillFactory.Create(skillInfo.name, skillInfo.level, skillInfo.star, u, p, skillInfo.cdReducePercentChar, skillInfo.attrCharGain);
				// SkillFactory.Create may return null, and such names are skipped.
				if (skill != null)
				{
					this.skills.Add(skill);
				}
			}
		}
	}
}
