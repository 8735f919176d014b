/*
 * MissileDelayAOE drifts straight at 250 units per second for 1.5 seconds and then runs the guided
 * AOE missile update. Its Drone2Effect is tinted in the faction focus colour when created. The
 * effect runs at normal pace during the drift and at fast pace after it.
 */
using UnityEngine;

public class MissileDelayAOE : MissileAOE
{
    bool changeColor = false;
    float delay = 1.5f;
    float delayTimer = 1.5f;

    Drone2Effect effect;

    public override void New (Model model, InfoBullet infoBullet, int faction)
    {
        base.New (model, infoBullet, faction);
        effect = GetComponentInChildren<Drone2Effect> ();
        if (effect != null) {
            effect.SetColorFast (Common.factions [faction].focusColor);
        }
    }

    public override void Init (Vector3 p, Vector3 dir, Unit fromUnit, int playerId, AttackInfo info)
    {
        base.Init (p, dir, fromUnit, playerId, info);
        delayTimer = delay;
        // Reset per launch so that each pooled reuse switches the pace again.
        changeColor = false;
        if (effect != null) {
            effect.SetDurationNormal ();
        }
    }

    protected override void Update ()
    {
        delayTimer -= Time.deltaTime;
        if (delayTimer < 0) {
            delayTimer = 0;
            base.Update ();
            // changeColor lets the fast pace be set only on the first frame after the delay, not
            // every frame.
            if (!changeColor) {
                changeColor = true;
                if (effect != null) {
                    effect.SetDurationFast ();
                }
            }
        } else {
            float dis = Time.deltaTime * 250;
            transform.position = transform.position + m_Direction * dis;
            m_LeftDistance -= dis;
        }
    }

}
