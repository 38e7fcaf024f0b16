/*
 * Powerup that cancels hit damage while it runs and ends with a blast. Started ends any other
 * active Shield, subscribes to the player's hits and plays the pickup sound and events. Logic
 * counts down the duration from the character database, keeping the shield on the player, fading
 * its glow and stepping the scale animation by hand. When the time runs out it calls BombEnemies
 * at the player's position with 8 and plays a shockwave, and Ended removes the hit handler.
 */
using Fibers;
using System.Collections;
using UnityEngine;

public class Shield : Powerup
{
    public GameObject abilityEffectPivot;
    public AnimationCurve appearCurve;
    public AnimationCurve aboutToWearOffCurve;
    public new Renderer renderer;
    public Transform pivot;
    public Transform scaler;

    float glow;

    public Shield()
    {
    }

    /// <summary>
    /// Scale timeline: hidden for 0.5 s, grows over 0.3 s, holds until 1 s before the end, then
    /// plays the wear-off curve for 1 s; a 10 s timer gives an 8.2 s hold.
    /// </summary>
    IEnumerator Animate(float timer)
    {
        scaler.localScale = Vector3.zero;
        yield return FiberHelper.Wait(0.5f);
        yield return FiberAnimations.ScaleTransform(scaler, Vector3.one * 0, Vector3.one * 1, appearCurve, 0.3f);
        yield return FiberHelper.Wait(timer - 0.5f - 0.3f - 1);
        yield return FiberAnimations.ScaleTransform(scaler, Vector3.one * 0, Vector3.one * 1, aboutToWearOffCurve, 1);
    }
    
    protected override void Ended()
    {
        player.OnHit -= HandlePlayerOnHit;
        abilityEffectPivot.SetActive(false);
    }

    private void HandlePlayerOnHit(GamePlayer player, GamePlayer.HitInfo hitInfo)
    {
        var shockFx = game.Director.ParticleEffects.shockwaveShield.Play(game.Player.transform.position, true);
        if (shockFx != null)
        {
            shockFx.transform.parent = player.transform;
            shockFx.transform.localPosition = new Vector3(0, 0, 0);
        }

        // Setting Damage to zero on the hit info is how the shield blocks the hit; the glow jumps
        // to full and then fades.
        hitInfo.Damage = 0;
        glow = 1.0f;
    }
    
    protected override IEnumerator Logic()
    {
        var timer = game.Director.characterDatabase.GetPowerupValue(PowerupType.Shield, game);
        var material = renderer.material;
        // In the Manual bucket the fiber only advances through the fiber.Step call below, once per
        // loop pass, so the animation stops when the countdown stops.
        var fiber = new Fiber(Animate(timer), FiberBucket.Manual);
        
        while(timer > 0)
        {
            timer -= Time.deltaTime;
            pivot.position = player.transform.position;
            // Glow falls 5% per frame, so 20 frames after a hit it is about 0.36.
            glow *= 0.95f;
            material.SetColor("_TintColor", new Color(1, 1, 1, glow));

            fiber.Step();
            yield return null;
        }
        
        var bomb = new BombLogic(game);
        bomb.BombEnemies(player.transform.position, 8);
        
        var shockFx = game.Director.ParticleEffects.shockwave.Play(player.transform.position, true);
        if (shockFx != null)
            shockFx.transform.parent = player.transform;
    }
    
    public override void SkateDistanceChanged(int delta)
    {
        game.Director.GameEventManager.FireEvent(GameEventType.SkateMetersWithShield, delta);
    }
    
    protected override void Started()
    {
        // Ends any shield that is already active before this one subscribes to hits.
        for(var i=0; i<player.ActivePowerups.Count; i++)
        {
            var powerup  = player.ActivePowerups[i];
            if(powerup is Shield)
                powerup.End();
        }
        
        player.OnHit += HandlePlayerOnHit;
        
        game.Director.Sounds.powerupShieldCollect.Play();
        game.Director.GameEventManager.FireEvent(GameEventType.PickupShield);
        game.Session.NotifyPowerupPickedUp(PowerupType.Shield, game);

        // No glow shows until the first blocked hit.
        glow = 0.0f;
        
        abilityEffectPivot.SetActive(game.IsSpecialAbilityActive(SpecialAbility.BoostShield));
    }
}
