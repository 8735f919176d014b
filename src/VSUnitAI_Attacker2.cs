/*
 * Gives a summoned unit a 0.5 s fade-in on its SpriteRenderer, with a 999999 defence buff that
 * _OnCompleteAlpha removes at the end. Movement is left to the inherited handlers.
 */
using UnityEngine;

public class VSUnitAI_Attacker2 : VSUnitAI_Summoned
{
    Vector3 initOffset;

    SpriteRenderer sprite;

    bool defenceBuffPending;

    /// <summary>
    /// iTween calls this and _OnCompleteAlpha by method name on this gameObject.
    /// </summary>
    void _OnUpdateAlpha(float v)
    {
        if (sprite !=null) sprite.color = VSUtils.Alpha(sprite.color, v);
    }

    void _OnCompleteAlpha()
    {
        if(sprite !=null)sprite.color = VSUtils.Alpha(sprite.color, 1f);
        // Takes back the defence added in Init or Reinit. Since the tween is stopped before each
        // new fade, the buff is only added while none is pending.
        if (defenceBuffPending) unit.defenceBuffAdd -= 999999;
        defenceBuffPending = false;
    }

    public override void Init(SimpleUnitBase enemyBase, int player, int chl, VSUnitAI_Summoner summoner)
    {
        base.Init(enemyBase, player, chl, summoner);
        // Records the spawn position relative to the summoner.
        initOffset = this.unit.position - summoner.unit.position;
        unit.defenceBuffAdd += 999999;
        defenceBuffPending = true;

        sprite = this.GetComponent<SpriteRenderer>();
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash(
                "from", 0,
                "to", 1,
                "time", 0.5f,
                "onupdate", "_OnUpdateAlpha",
                "oncomplete", "_OnCompleteAlpha"
            ));
    }

    public override void Reinit(SimpleUnitBase enemyBase, int player, int chl, VSUnitAI_Summoner summoner)
    {
        base.Reinit(enemyBase, player, chl, summoner);
        initOffset = this.unit.position - summoner.unit.position;
        // Example: a Reinit 0.2 s into a fade stops that tween and skips the add, because the
        // first buff is still pending. The new fade's completion then removes that single buff.
        if (!defenceBuffPending) unit.defenceBuffAdd += 999999;
        defenceBuffPending = true;
        sprite = this.GetComponent<SpriteRenderer>();
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash(
                "from", 0,
                "to", 1,
                "time", 0.5f,
                "onupdate", "_OnUpdateAlpha",
                "oncomplete", "_OnCompleteAlpha"
            ));
    }    
}
