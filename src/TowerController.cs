/*
 * Zombie-faction tower. Once built above level zero, each player action spends one goo to raise
 * the spawn-fighter-zombie event. At level zero the action falls back to the base power-up
 * rebuild.
 */
using UnityEngine;

public class TowerController : StructureController
{
    public override LevelObjectFaction ObjectFaction { get { return LevelObjectFaction.Zombie; } }
    public override LevelObjectType ObjectType { get { return LevelObjectType.Tower; } }
    public void Awake()
    {
        Init();
    }



    protected override void HPZero()
    {
        base.HPZero();
    }

    public override bool PlayerAction(Necromancer player)
    {
        Debug.Log(this.name + ": Player Action");
        // Without goo nothing happens, even at level zero.
        if (!player.HasGoo) {
            return false;
        }

        if (CurrentLevel > 0)
        {
            player.UseGoo(1);
            EventManager.TriggerSpawnFighterZombie();
            return true;
        }
        else if (base.PlayerAction(player))
        {
            return true;
        }

        return false;
        
    }

    void Update()
    {

    }
}
