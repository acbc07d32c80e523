/*
 * Adds attack stats, speed and a random-sound flag to level objects, and defines what happens when
 * a mob's HP runs out.
 */
using UnityEngine;

public abstract class MobBase : LevelObjectBase
{
    public int Damage;
    public float Speed;
    public float AttackCooldownInSeconds;
    public RandomSoundPlayer randomSoundPlayer;

    private bool playingRandomSound;

    protected override void HPZero()
    {
        // The death is announced first with the current x, then Destroyed is set so attackers'
        // !Destroyed filters skip this mob, then Kill removes it.
        EventManager.TriggerMobDeath(transform.position.x, ObjectFaction);
        Destroyed = true;
        Kill();
    }

    public void DonePlayingRandomSound()
    {
        playingRandomSound = false;
    }

    public bool IsPlayingRandomSound()
    {
        return playingRandomSound;
    }

    public void PlayRandomSound()
    {
        if(randomSoundPlayer != null)
        {
            // The flag is set only when a player is assigned; DonePlayingRandomSound clears it.
            playingRandomSound = true;
            randomSoundPlayer.PlaySound();
        }
    }

    public override void Init()
    {
        base.Init();
        playingRandomSound = false;
    }
}
