using UnityEngine;

/// <summary>
/// Effect over child drone lights (SpriteDrone), collected once in Awake. Play shows them, Stop
/// hides them and puts them back to the normal pulse.
/// </summary>
public class DroneEffect : Effect
{
    SpriteDrone[] drones;

    private void Awake()
    {
        drones = GetComponentsInChildren<SpriteDrone>();
    }

    public void SetDurationFast()
    {
        for (int k = 0; k < drones.Length; k++)
        {
            drones[k].SetDurationFast();
        }
    }

    public override void Play(Color color)
    {
        for (int k = 0; k < drones.Length; k++)
        {
            drones[k].SetColorFast(color);
            drones[k].SetColorSlow(color);
        }
        Play();
    }

    public override void Play()
    {
        for (int k = 0; k < drones.Length; k++)
        {
            drones[k].GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    public override void Stop()
    {
        for (int k = 0; k < drones.Length; k++)
        {
            drones[k].SetDurationNormal();
            drones[k].GetComponent<SpriteRenderer>().enabled = false;
        }
    }
}
