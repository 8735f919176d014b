/*
 * Fans commands out to the child components found when the object wakes. Play, Play(Color) and
 * Stop act only on the SpriteColor lights, while the color and duration setters act only on the
 * SpriteDrone drones.
 */
using UnityEngine;

public class Drone2Effect : Effect
{
    SpriteColor[] lights;
    SpriteDrone[] drones;
    /// <summary>
    /// Both arrays stay null until Awake runs, so setters and Play calls must come after it.
    /// Unity's GetComponentsInChildren also counts components on this object itself and, by
    /// default, skips inactive children.
    /// </summary>
    private void Awake()
    {
        lights = GetComponentsInChildren<SpriteColor>();
        drones = GetComponentsInChildren<SpriteDrone>();
    }
    public void SetColorFast(Color color)
    {
        for (int k = 0; k < drones.Length; k++)
        {
            drones[k].SetColorFast(color);
        }
    }
    public void SetColorSlow(Color color)
    {
        for (int k = 0; k < drones.Length; k++)
        {
            drones[k].SetColorSlow(color);
        }
    }
    public void SetDurationFast()
    {
        for (int k = 0; k < drones.Length; k++)
        {
            drones[k].SetDurationFast();
        }
    }
    public void SetDurationNormal()
    {
        for (int k = 0; k < drones.Length; k++)
        {
            drones[k].SetDurationNormal();
        }
    }
    public void SetDurationSlow()
    {
        for (int k = 0; k < drones.Length; k++)
        {
            drones[k].SetDurationSlow();
        }
    }
    public override void Play(Color color)
    {
        for (int k = 0; k < lights.Length; k++)
        {
            lights[k].SetColor(color);
        }
    }
    public override void Stop()
    {
        for (int k = 0; k < lights.Length; k++)
        {
            lights[k].Hide();
        }
    }
    public override void Play()
    {
        for (int k = 0; k < lights.Length; k++)
        {
            lights[k].Show();
        }
    }
}
