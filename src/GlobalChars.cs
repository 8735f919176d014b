/*
 * Groups Characteristic lists three ways: shared by all, by DefenceType, and by unit name. Callers
 * fetch a list through the getters and change it in place. Clear empties all of them, and Debug
 * logs their contents.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalChars
{
    public List<Characteristic> commonChars = new List<Characteristic>();
    /// <summary>
    /// One list per DefenceType value, indexed by the enum's integer; the constructor fills all 8
    /// slots.
    /// </summary>
    public List<Characteristic>[] defenceTypeChars = new List<Characteristic>[8];

    public class UnitNameChar
    {
        public string name;
        public List<Characteristic> chars;
    }

    public List<UnitNameChar> unitNameChars = new List<UnitNameChar>();

    public GlobalChars()
    {
        for (int i = 0; i < defenceTypeChars.Length; i++)
        {
            defenceTypeChars[i] = new List<Characteristic>();
        }

    }

    /// <summary>
    /// A type whose integer is outside 0 to 7 throws IndexOutOfRangeException.
    /// </summary>
    public List<Characteristic> GetDefenceTypeChars(DefenceType type)
    {
        return defenceTypeChars[(int)type];
    }

    public List<Characteristic> GetOrCreateUnitNameChars(string name)
    {
        // Linear search by exact name; on a miss a new entry is added, so repeated calls with one
        // name share a single list.
        UnitNameChar c = unitNameChars.Find(c1 => c1.name == name);
        if (c != null)
        {
            return c.chars;
        }
        else
        {
            c = new UnitNameChar();
            c.name = name;
            c.chars = new List<Characteristic>();
            unitNameChars.Add(c);
            return c.chars;
        }
    }

    /// <summary>
    /// Keeps the 8 defence lists and only empties them, so GetDefenceTypeChars never returns null
    /// afterwards.
    /// </summary>
    public void Clear()
    {
        commonChars.Clear();
        for (int i = 0; i < defenceTypeChars.Length; i++)
        {
            defenceTypeChars[i].Clear();
        }
        unitNameChars.Clear();
    }

    /// <summary>
    /// Inside this class the bare name Debug means this method, hence the full UnityEngine.Debug
    /// below.
    /// </summary>
    public void Debug()
    {
        string s = string.Empty;

        s += "Common: ";
        for (int i = 0; i < commonChars.Count; i++)
        {
            s += commonChars[i].type + "(" + commonChars[i].value + ") ";
            s += "\n";
        }

        s += "\n\n";
        for (int j = 0; j < defenceTypeChars.Length; j++)
        {
            s = s + (DefenceType)j + ": ";
            for (int k = 0; k < defenceTypeChars[j].Count; k++)
            {
                s += defenceTypeChars[j][k].type + "(" + defenceTypeChars[j][k].value + ") ";
            }
            s += "\n";
        }

        s += "\n\n";
        for (int j = 0; j < unitNameChars.Count; j++)
        {
            s = s + unitNameChars[j].name + ": ";
            for (int k = 0; k < unitNameChars[j].chars.Count; k++)
            {
                s += unitNameChars[j].chars[k].type + "(" + unitNameChars[j].chars[k].value + ") ";
            }
            s += "\n";
        }

        s += "\n";
        UnityEngine.Debug.Log(s);

    }
}
