/*
 * Gravestone with no faction that gives the player one goo on first use, then destroys itself half
 * a second later.
 */
using UnityEngine;

public class GravestoneController : StructureController
{
    public override LevelObjectFaction ObjectFaction { get { return LevelObjectFaction.Unknown; } }
    public override LevelObjectType ObjectType { get { return LevelObjectType.GraveStone; } }
    bool ActionActivated = false;
    public override bool PlayerAction(Necromancer player){
        Debug.Log(this.name + ": Player Action");
        // Blocks repeat presses during the 0.5 s before destruction, so goo is granted only once.
        if (!ActionActivated)
        {
            ActionActivated = true;
            player.AddGoo(1);
            Destroy(this.gameObject, .5f);
            return true;
        }

        return false;
    }
}
