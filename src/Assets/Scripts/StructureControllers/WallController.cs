/*
 * Defines a zombie-faction wall structure that starts inactive and plays a build sound on each
 * power-up attempt. Levelling, HP and player actions are left to StructureController, and damage
 * is logged after it is applied.
 */
using UnityEngine;

namespace Assets.Scripts.StructureControllers
{
    class WallController : StructureController
    {
        public AudioSource buildSound;

        public override LevelObjectFaction ObjectFaction { get { return LevelObjectFaction.Zombie; } }
        public override LevelObjectType ObjectType { get { return LevelObjectType.Wall; } }
        public void Awake()
        {
            Init();
        }
        
        public override void Init()
        {
            base.Init();
            // Active is cleared after base.Init, which has already shown or hidden the halo, so
            // this line does not change the halo.
            Active = false;
        }

        public override bool PowerUp()
        {
            // The sound plays even when base.PowerUp returns false because the wall is at MaxLevel
            // with full HP.
            buildSound.Play();
            return base.PowerUp();
        }
        
        public override bool PlayerAction(Necromancer player) {
            return base.PlayerAction(player);
        }
        public override void TakeDamage(LevelObjectBase source, int dmg)
        {
            base.TakeDamage(source, dmg);
            Debug.Log(string.Format("{0}: Taking Damage - Level={1}  HP={2} Destroyed={3}",this.name, CurrentLevel, CurrentHP, Destroyed));
        }

        public void Update()
        {

        }
    }
}
