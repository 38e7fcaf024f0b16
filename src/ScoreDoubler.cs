/*
 * Powerup that doubles the session's score multiplier while it runs. Started ends any ScoreDoubler
 * already active, doubles the multiplier, attaches the effect pivot to the player's skin root, and
 * plays the pickup sound and events. Logic waits for the duration from the character database, and
 * Ended halves the multiplier and puts the pivot back under this object.
 */
using Fibers;
using System.Collections;
using UnityEngine;

public class ScoreDoubler : Powerup
{
    public GameObject abilityEffectPivot;
    public ParticleSystem particleEffect;
    public Transform pivot;

    protected override IEnumerator Logic()
    {
        var timer = game.Director.characterDatabase.GetPowerupValue(PowerupType.Score2x, game);

        yield return new Fiber.Wait(timer);
    }

    protected override void Ended()
    {
        var session = game.Session;
        // Dividing by 2 undoes the doubling from Started, e.g. 3 becomes 6 and then 3 again.
        session.ScoreMultiplier /= 2;
            
        particleEffect.Stop();
        pivot.parent = transform;
        
        abilityEffectPivot.SetActive(false);
    }
    
    public override void SkateDistanceChanged(int delta)
    {
        game.Director.GameEventManager.FireEvent(GameEventType.SkateMetersWithScoreDoubler, delta);
    }
    
    protected override void Started()
    {
        // Ends any doubler that is already active before this one doubles the multiplier.
        for(var i=0; i<player.ActivePowerups.Count; i++)
        {
            var powerup  = player.ActivePowerups[i];
            if(powerup is ScoreDoubler)
                powerup.End();
        }
        
        var session = game.Session;
        session.ScoreMultiplier *= 2;
        
        particleEffect.Play();
        pivot.parent = player.skinner.skin.rootTransform;
        pivot.localPosition = Vector3.zero;
        
        game.Director.Sounds.powerupScoredoublerCollect.Play();
        game.Director.GameEventManager.FireEvent(GameEventType.PickupScoreDoubler);

        game.Session.NotifyPowerupPickedUp(PowerupType.Score2x, game);
        
        abilityEffectPivot.SetActive(game.IsSpecialAbilityActive(SpecialAbility.BoostScore2x));
    }
}
