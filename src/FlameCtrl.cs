using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Engine flames of a unit or a missile, grouped by channel (FlameType as int). AddEffect collects
/// the flames under the children of a transform whose names start with "Flame": "FlameTurnLeft*"
/// and "FlameTurnRight*" are the turning channels, any other name is MoveFront, and a "Sprint"
/// right after "Flame" (e.g. "FlameSprint") marks the extra flames of a sprint on that channel.
/// A flame is an IStartStopEffect under the slot, or else each ParticleSystem under it.
/// </summary>
public class FlameCtrl
{
    const int channelCount = 4;

    private class Flame
    {
        public GameObject slot;
        public IStartStopEffect effect;
        public ParticleSystem ps;

        public void Start()
        {
            if (!slot.activeSelf)
                slot.SetActive(true);
            if (effect != null)
                effect.StartEffect();
            else
                ps.Play();
        }

        public void Stop()
        {
            if (effect != null)
                effect.StopEffect();
            else
                ps.Stop();
        }
    }

    private List<Flame>[] m_Flames = new List<Flame>[channelCount];
    private List<Flame>[] m_Sprints = new List<Flame>[channelCount];
    private bool[] m_On = new bool[channelCount];
    private bool[] m_SprintOn = new bool[channelCount];
    // A slot is collected once, however often AddEffect is called on its parent.
    private HashSet<Transform> m_Slots = new HashSet<Transform>();

    public FlameCtrl()
    {
        for (int i = 0; i < channelCount; i++)
        {
            m_Flames[i] = new List<Flame>();
            m_Sprints[i] = new List<Flame>();
        }
    }

    /// <summary>
    /// Particle flames take the faction's main colour. A flame added while its channel is on starts
    /// at once, otherwise it is stopped.
    /// </summary>
    public void AddEffect(Transform root, int faction)
    {
        Color color = Common.factions[faction].mainColor;
        for (int i = 0; i < root.childCount; i++)
        {
            Transform slot = root.GetChild(i);
            if (!slot.name.StartsWith("Flame") || m_Slots.Contains(slot))
                continue;
            m_Slots.Add(slot);

            string rest = slot.name.Substring("Flame".Length);
            bool sprint = rest.StartsWith("Sprint");
            if (sprint)
                rest = rest.Substring("Sprint".Length);
            int channel = (int)FlameType.MoveFront;
            if (rest.StartsWith("TurnLeft"))
                channel = (int)FlameType.TurnLeft;
            else if (rest.StartsWith("TurnRight"))
                channel = (int)FlameType.TurnRight;

            List<Flame> added = new List<Flame>();
            foreach (MonoBehaviour mb in slot.GetComponentsInChildren<MonoBehaviour>())
            {
                if (mb is IStartStopEffect)
                    added.Add(new Flame { slot = slot.gameObject, effect = (IStartStopEffect)mb });
            }
            if (added.Count == 0)
            {
                foreach (ParticleSystem ps in slot.GetComponentsInChildren<ParticleSystem>())
                {
                    ParticleSystem.MainModule main = ps.main;
                    main.startColor = color;
                    added.Add(new Flame { slot = slot.gameObject, ps = ps });
                }
            }

            bool on = sprint ? m_SprintOn[channel] : m_On[channel];
            foreach (Flame f in added)
            {
                if (on)
                    f.Start();
                else
                    f.Stop();
            }
            (sprint ? m_Sprints[channel] : m_Flames[channel]).AddRange(added);
        }
    }

    /// <summary>
    /// Called every frame by the move controllers; only a change of state reaches the effects.
    /// </summary>
    public void Start(int flameType)
    {
        if (m_On[flameType])
            return;
        m_On[flameType] = true;
        m_Flames[flameType].ForEach(f => f.Start());
    }

    /// <summary>
    /// Stops emitting and lets the flame fade out.
    /// </summary>
    public void Stop(int flameType)
    {
        if (!m_On[flameType])
            return;
        m_On[flameType] = false;
        m_Flames[flameType].ForEach(f => f.Stop());
    }

    /// <summary>
    /// Puts the channel's flames and sprint flames out at once (their slots are hidden until the
    /// next Start), as when a unit stops abruptly or is freed.
    /// </summary>
    public void Shutdown(int flameType)
    {
        m_On[flameType] = false;
        m_SprintOn[flameType] = false;
        foreach (Flame f in m_Flames[flameType])
        {
            f.Stop();
            f.slot.SetActive(false);
        }
        foreach (Flame f in m_Sprints[flameType])
        {
            f.Stop();
            f.slot.SetActive(false);
        }
    }

    /// <summary>
    /// All channels (missiles).
    /// </summary>
    public void Start()
    {
        for (int i = 0; i < channelCount; i++)
            Start(i);
    }

    public void Stop()
    {
        for (int i = 0; i < channelCount; i++)
            Stop(i);
    }

    /// <summary>
    /// Called every frame while a sprint buff lasts; only a change of state reaches the effects.
    /// </summary>
    public void StartSprint(int flameType)
    {
        if (m_SprintOn[flameType])
            return;
        m_SprintOn[flameType] = true;
        m_Sprints[flameType].ForEach(f => f.Start());
    }

    public void StopSprint(int flameType)
    {
        if (!m_SprintOn[flameType])
            return;
        m_SprintOn[flameType] = false;
        m_Sprints[flameType].ForEach(f => f.Stop());
    }
}
