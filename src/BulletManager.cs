/*
 * Pools bullet GameObjects under the key "bulletName.faction". _Get reuses a pooled object if one
 * exists; otherwise it instantiates a model from InfoBullet data and attaches the controller
 * component named in that data. Free deactivates an object, parks it at Const.FAR_AWAY and files
 * it under its name, so the object's name must stay equal to its key. Init clears the pool's
 * bookkeeping; CreateUnmanaged always builds a new object.
 */
using System.Collections.Generic;

using UnityEngine;

public class BulletManager {

    /// IBullet Manager
    ///   IBullet Get(),Free() create
    ///   Recyle

    static Dictionary<string, LinkedList<GameObject>> m_FlyerRecycle = new Dictionary<string, LinkedList<GameObject>>();

    /// <summary>
    /// Scene object that new bullets are parented under.
    /// </summary>
    public static GameObject m_BulletNode;
    static GameObject[] m_FragmentsProto;
    
    /// <summary>
    /// Values from the style are the defaults. A positive scale, a non-empty skin or a non-empty
    /// colour in the reference overrides them, and a resulting colour with alpha 0 falls back to
    /// the faction's main colour.
    /// </summary>
    static Model _CreateModel(InfoModelStyleRef modelStyleRef, int faction) {
        var factionData = Common.factions[faction];
        var modelStyle = DefineModelStyle.GetModel(factionData.style, modelStyleRef.name);
        GameObject go = GameObject.Instantiate(modelStyle.infoModel.infoBasic.prefabType);
        Model model = go.GetComponent<Model>();
        if (model == null) {
            model = go.AddComponent<Model>();
        }
        float scale = modelStyle.scale;
        string skin = modelStyle.skin;
        Color color = modelStyle.color;

        if (modelStyleRef.scale > 0) { scale = modelStyleRef.scale; }
        if (modelStyleRef.skin != string.Empty) { skin = modelStyleRef.skin; }
        if (modelStyleRef.color != string.Empty) { color = AlralioColor.HexStrToColor(modelStyleRef.color); }

        if (color.a > 0) { model.New(modelStyle.infoModel, color, faction, scale, skin); }
        else { model.New(modelStyle.infoModel, factionData.mainColor, faction, scale, skin); }
        return model;
    }
    /// <summary>
    /// An empty colour string means the faction's main colour; scale and skin always come from the
    /// reference.
    /// </summary>
    static Model _CreateModel(InfoModelRef modelRef, int faction) {
        var factionData = Common.factions[faction];
        var infoModel = InfoModel.Get(modelRef.name);
        GameObject go = GameObject.Instantiate(infoModel.infoBasic.prefabType);
        Model model = go.GetComponent<Model>();
        if (model == null) {
            model = go.AddComponent<Model>();
        }
        if (modelRef.color == string.Empty) { model.New(infoModel, factionData.mainColor, faction, modelRef.scale, modelRef.skin); }
        else { model.New(infoModel, AlralioColor.HexStrToColor(modelRef.color), faction, modelRef.scale, modelRef.skin); }
        return model;
    }

    static IBullet _Get(string bulletName, int faction)
    {
        // Example key: bullet "Laser" for faction 2 gives "Laser.2".
        string key = bulletName + "." + faction;

        // try get from pool
        LinkedList<GameObject> list;
        // A reused object is only reactivated here; its state is set up again by the caller's
        // Init.
        if (m_FlyerRecycle.TryGetValue(key, out list) && list != null && list.Count > 0) {
            GameObject obj = list.First.Value;
            list.RemoveFirst();
            obj.SetActive(true);
            return obj.GetComponent<IBullet>();
        }


        InfoBullet infoBullet = InfoBullet.Get(bulletName);
        Model model = infoBullet.modelRef != null ? _CreateModel(infoBullet.modelRef, faction) : 
            _CreateModel(infoBullet.modelStyleRef, faction);

        // The name must equal the pool key, because Free files objects by go.name.
        model.name = bulletName + "." + faction;
        if (m_BulletNode != null) {
            model.transform.SetParent(m_BulletNode.transform);
        }
        
        // The controller component type is resolved from its class name at runtime.
        System.Type type = System.Type.GetType(infoBullet.infoController.name);
        IBullet bullet = (IBullet)model.gameObject.AddComponent(type);
        bullet.New(model, infoBullet, faction);
        return bullet;
    }

    /// <summary>
    /// The object is not destroyed; it waits inactive in the pool and is reused first in first out
    /// by _Get.
    /// </summary>
    public static void Free(GameObject go) {
        go.SetActive(false);
        go.transform.position = Const.FAR_AWAY;
        LinkedList<GameObject> list;
        if(m_FlyerRecycle.TryGetValue(go.name, out list)) {
            list.AddLast(go);
        }
        else {
            list = new LinkedList<GameObject>();
            list.AddLast(go);
            m_FlyerRecycle.Add(go.name, list);
        }
    }

    /// <summary>
    /// Finds or creates the "Bullets" parent and empties the pool dictionary.
    /// </summary>
    public static void Init() {
        m_BulletNode = GameObject.Find("Bullets");
        if(m_BulletNode == null) {
            m_BulletNode = new GameObject("Bullets");
        }
        m_FlyerRecycle.Clear();
    }

    /// <summary>
    /// Returns null for a missing name. Faction and playerId come from fromUnit.
    /// </summary>
    public static IBullet CreateBullet(string bulletName, Vector3 dir, Vector3 position, Unit fromUnit, AttackInfo info) {
        if (bulletName == null || bulletName.Equals(string.Empty))
            return null;

        IBullet flyer = _Get(bulletName, fromUnit.faction);
        flyer.Init(position, dir, fromUnit, fromUnit.playerId, info);
        return flyer;
    }

    /// <summary>
    /// Area effects get a zero direction, and their faction and playerId are passed explicitly
    /// instead of being read from fromUnit.
    /// </summary>
    public static IBullet CreateAOE(string bulletName, Vector3 position,
        AttackInfo info,
        Unit fromUnit, int faction, int playerId) {
        if (bulletName == null || bulletName.Equals(string.Empty))
            return null;
        IBullet flyer = _Get(bulletName, faction);
        flyer.Init(position, Vector3.zero, fromUnit, playerId, info);
        return flyer;
    }

    /// <summary>
    /// Always creates a new object that skips the pool, though its name still has the key form that
    /// Free would file it under.
    /// </summary>
    public static GameObject CreateUnmanaged(string bulletName,  Unit unit) {
        int faction = unit.faction;
        var factionData = Common.factions[unit.faction];
        InfoBullet infoBullet = InfoBullet.Get(bulletName);
        Model model = infoBullet.modelRef != null ? _CreateModel(infoBullet.modelRef, faction) :
            _CreateModel(infoBullet.modelStyleRef, faction);

        model.name = bulletName + "." + faction;
        if (m_BulletNode != null) {
            model.transform.SetParent(m_BulletNode.transform);
        }

        System.Type type = System.Type.GetType(infoBullet.infoController.name);
        IBullet bullet = (IBullet)model.gameObject.AddComponent(type);
        bullet.New(model, infoBullet, faction);

        return model.gameObject;
    }
}
