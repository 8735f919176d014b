/*
 * Visual effects are pooled, spawned and layered here. Effect is the abstract component every
 * effect prefab carries. It can replay itself, accept EffectParams, and copy a unit's or object's
 * sorting layer so it draws relative to it. EffectManager builds effects from style prototypes,
 * reuses freed instances kept per object name under an "Effects" root object, and attaches styled
 * child effects to a vehicle's specially named child transforms. Init must run before Free,
 * because Free reparents freed objects under the root it finds or creates.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public abstract class Effect : MonoBehaviour {
    public abstract void Play(Color color);

    public void Free()
    {
        // Returns the object to EffectManager's pool instead of destroying it; it stays inactive
        // until CreateEffect reuses it.
        EffectManager.Free(gameObject);
    }

    public virtual void Stop()
    {
    }
    public virtual void Play()
    {
    }

    public virtual void ApplyParams(EffectParams effectParams)
    {

    }

    /// <summary>
    /// Adds onto each renderer's existing sortingOrder, so calling this twice stacks the offset.
    /// For example, owner order 10, orderBase 20 and a child at 3 give 33.
    /// </summary>
    public Effect SortOrder(Unit unit, int orderBase)
    {
        Renderer ownerRenderer = unit.mainFrame.GetComponent<Renderer>();

        Renderer[] rds = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rds.Length; i++)
        {
            rds[i].sortingLayerID = ownerRenderer.sortingLayerID;
            rds[i].sortingOrder = ownerRenderer.sortingOrder + orderBase + rds[i].sortingOrder;    
        }
        return this;
    }

	public Effect SortOrder(GameObject flyer, int orderBase)
	{
		// Falls back to the first child renderer when the flyer itself has none.
		Renderer ownerRenderer = flyer.GetComponent<Renderer>();
		if (ownerRenderer == null) {
			ownerRenderer = flyer.GetComponentInChildren<Renderer>();
		}
		
		Renderer[] rds = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < rds.Length; i++)
		{
			rds[i].sortingLayerID = ownerRenderer.sortingLayerID;
			rds[i].sortingOrder = ownerRenderer.sortingOrder + orderBase + rds[i].sortingOrder;    
		}
		return this;
	}

    // 设置自身orderBase
    public static void SetOrder(Unit unit, Renderer renderer, int orderBase)
    {
        // Unlike SortOrder, this replaces the renderer's order outright: owner order plus
        // orderBase.
        Renderer ownerRenderer = unit.mainFrame.GetComponent<Renderer>();
        renderer.sortingLayerID = ownerRenderer.sortingLayerID;
        renderer.sortingOrder = ownerRenderer.sortingOrder + orderBase;
    }

    // 设置自身orderBase
    public static void SetOrder(Unit unit, GameObject goWtihrenderer, int orderBase)
    {
        Renderer ownerRenderer = unit.mainFrame.GetComponent<Renderer>();
        Renderer renderer = goWtihrenderer.GetComponent<Renderer>();
        if (renderer == null)
        {
            renderer = goWtihrenderer.GetComponentInChildren<Renderer>();
        }

        renderer.sortingLayerID = ownerRenderer.sortingLayerID;
        renderer.sortingOrder = ownerRenderer.sortingOrder + orderBase;
    }
}

//----------------------------------------------------------------------------------------

public class EffectManager
{
	/// <summary>
	/// Inactive pooled instances, keyed by GameObject name. The key works only because CreateEffect
	/// names each instance after its prototype.
	/// </summary>
	static Dictionary<string, LinkedList< GameObject >> m_Recycle = new Dictionary<string, LinkedList< GameObject >> ();

    /// <summary>
    /// Name prefixes of a vehicle's child transforms that receive styled effects in
    /// CreateChildrenEffect and RestartEffect.
    /// </summary>
    static string[] m_ChildEffectName = new string[] { "Drone", "Light", "Trail", "Indicator", "Halo" };


    public static GameObject m_EffectNodeGO;

    // 返回名字相同的某个
    static GameObject _GetFromRecycle(string name)
	{
		LinkedList< GameObject > list;
		// Reuses the oldest freed instance (first in, first out) and reactivates it before
		// returning it.
		if (m_Recycle.TryGetValue (name, out list) && list!=null &&  list.Count > 0) {
			GameObject ret = list.First.Value ;
			list.RemoveFirst();
			ret.SetActive (true);
			return ret;
		}
        return null;
	}

	public static void Free(GameObject go)
	{
		// Deactivating and reparenting under the shared root keeps pooled objects out of the scene
		// and off their former parent. m_EffectNodeGO must already be set by Init.
		go.SetActive (false);
		go.transform.SetParent (m_EffectNodeGO.transform);
		LinkedList<GameObject> list;
		if (m_Recycle.TryGetValue (go.name, out list)) {
			list.AddLast (go);
		} else {
			list = new LinkedList<GameObject> ();
			list.AddLast (go);
			m_Recycle.Add (go.name, list);
		}
	}

    // 一定要在获取当前场景之后
    public static void Init()
    {
        m_EffectNodeGO = GameObject.Find("Effects");
        if (m_EffectNodeGO==null)
        {
            m_EffectNodeGO = new GameObject("Effects");
        }
        // Pooled objects from a previous scene are forgotten here, so stale references are not
        // reused.
        m_Recycle.Clear();
    }

    public static GameObject CreateEffect(string effectType, string effectSubName,  Color effectColor, Style style, Vector3 position, Transform parent = null)
    {
        // "NONE" in either part means no effect is wanted, and null is returned.
        if (effectType == "NONE" || effectSubName=="NONE")
            return null;

        string effectFullName;
        // An empty sub name selects the bare type; otherwise the lookup name is "Type_Sub", for
        // example "Hit_Spark".
        if (effectSubName != string.Empty)
        {
            effectFullName = effectType + "_" + effectSubName;
        }
        else
        {
            effectFullName = effectType;
        }
        GameObject effectPrototype = StyleDefine.GetProtoType(style, effectFullName);
        if (effectPrototype==null)
        {
            return null;
        }

		GameObject go =  _GetFromRecycle (effectPrototype.name);

		if (go == null) {
			go =  GameObject.Instantiate (effectPrototype) as GameObject;
			// The prototype's name is copied to the clone so that Free pools it under the same key
			// that _GetFromRecycle looks up.
			go.name = effectPrototype.name;
		}

		if (parent != null)
        {
            go.transform.SetParent ( parent);            
        }
        else if(m_EffectNodeGO!=null)
        {
            go.transform.SetParent (m_EffectNodeGO.transform);
        }
		go.GetComponent<Effect> ().Play (effectColor);
		Vector3 pos = position;
		// The z position is forced to -1 whatever position was passed; the overload below takes an
		// explicit z instead.
		pos.z = -1;
		go.transform.position = pos;
        return go;
    }

    public static GameObject CreateEffect(string effectType, string effectSubName, Color effectColor, Style style, Vector3 position, float z)
    {
        if (effectType == "NONE" || effectSubName == "NONE")
            return null;

        string effectFullName;
        if (effectSubName != string.Empty)
        {
            effectFullName = effectType + "_" + effectSubName;
        }
        else
        {
            effectFullName = effectType;
        }
        GameObject effectPrototype = StyleDefine.GetProtoType(style, effectFullName);
        if (effectPrototype == null)
        {
            return null;
        }

        GameObject go = _GetFromRecycle(effectPrototype.name);

        if (go == null)
        {
            go = GameObject.Instantiate(effectPrototype) as GameObject;
            go.name = effectPrototype.name;
        }

        // This overload has no parent parameter and always places the effect under the shared root
        // when the root exists.
        if (m_EffectNodeGO != null)
        {
            go.transform.SetParent(m_EffectNodeGO.transform);
        }
        go.GetComponent<Effect>().Play(effectColor);
        Vector3 pos = position;
        pos.z = z;
        go.transform.position = pos;
        return go;
    }

    public static T CreateEffect<T>(string effectType, string effectName, Color effectColor, Style style, Vector3 position, Transform parent = null)
    {
        GameObject effect = CreateEffect(effectType, effectName, effectColor, style, position, parent);
        if (effect)
            return effect.GetComponent<T>();

        // Returns default when the effect is not created, for example because of "NONE" or an
        // unknown prototype.
        return default(T);
    }

    // 一次击中效果
	public static GameObject CreateHitEffect(string hitEffectName, int faction, Vector3 position, Transform attachOn= null)
	{
		// The faction index selects both the color and the style used to find the hit prototype.
		FactionData fData = Common.factions [faction];
		return CreateEffect ("Hit", hitEffectName, fData.mainColor, fData.style , position, attachOn);
    }

    // 机车子对象
    public static void CreateChildrenEffect(GameObject go, int faction)
	{
		FactionData fData = Common.factions [faction];
		Color color = fData.mainColor;
        Style style = fData.style;

        Transform goTransform = go.transform;
        for (int i = 0; i < goTransform.childCount; i++)
        {
            Transform childTransform = goTransform.GetChild(i);
            string name = childTransform.name;
            for (int j = 0; j < m_ChildEffectName.Length ; j++)
            {
                if (name.StartsWith(m_ChildEffectName[j]))
                {
                    // A child that already holds an effect is only replayed, with the
                    // parameterless Play and no color. Only empty slots get a new instance.
                    if (childTransform.childCount > 0)
                    {
                        childTransform.GetChild(0).GetComponent<Effect>().Play();
                    }
                    else
                    {
                        // These instances come from StyleDefine.Instantiate rather than the pool.
                        GameObject newGo = StyleDefine.Instantiate(style, VSUtils.GetStyleFromName(m_ChildEffectName[j], name));
                        if (newGo == null)  // style和name对应的不对
                            continue;

                        // The effect's x and y scale are multiplied by the slot's own scale, and z
                        // is fixed at 1.
                        newGo.transform.localScale = new Vector3(newGo.transform.localScale.x * childTransform.localScale.x, newGo.transform.localScale.y * childTransform.localScale.y, 1);
                        newGo.transform.SetParent(goTransform.GetChild(i));
                        newGo.transform.localPosition = new Vector3(0, 0, -0.01f);
                        newGo.transform.localEulerAngles = new Vector3(0, 0, 0);

                        Color realColor = color;
                        Effect effect = newGo.GetComponent<Effect>();

                        // An EffectParams component on the slot tunes the effect, and its color
                        // replaces the faction color when useColor is set.
                        EffectParams effectParams = childTransform.GetComponent<EffectParams>();
                        if (effectParams != null)
                        {
                            effect.ApplyParams(effectParams);

                            if (effectParams.useColor)
                            {
                                realColor = effectParams.color;
                            }

                        }
                        // The effect is drawn 20 sorting orders above the vehicle's own renderer,
                        // keeping each child renderer's relative order.
                        effect.SortOrder(go, 20).Play(realColor);

                    }
                }
            }
        }
    }

    public static T GetEffect<T>(Transform transform, string effectType)
    {
        // The effect is expected to be the first child of the named slot; default is returned when
        // the slot is missing or empty.
        Transform t = transform.Find(effectType);
        if (t == null || t.childCount == 0)
            return default(T);
        return t.GetChild(0).GetComponent<T>();
    }

    public static void RestartEffect(Transform transform, Unit u)
    {
        // Unlike the replay in CreateChildrenEffect, this passes the unit's faction color. Empty
        // slots are skipped, not filled.
        Color color = Common.factions[u.faction].mainColor;
        for (int i = 0; i < transform.childCount; i++)
        {
            string name = transform.GetChild(i).name;
            for (int j = 0; j < m_ChildEffectName.Length; j++)
            {
                if (name.StartsWith(m_ChildEffectName[j]) && transform.GetChild(i).childCount>0)
                {
                    transform.GetChild(i).GetChild(0).GetComponent<Effect>().Play(color);
                }
            }
        }
    }
}
