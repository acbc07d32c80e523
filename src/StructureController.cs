using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Levelled structure. Level and HP pick the sprite and halo, and level 0 with no HP marks it
/// destroyed.
/// </summary>
public abstract class StructureController : LevelObjectBase
{
    #region Properties
    /// <summary>
    /// Layer where this structure will be set if it has been destroyed
    /// </summary>
    public const int DESTROYED_STRUCTURE_LAYER = 11;
    /// <summary>
    /// Layer where this structure will be set if it is a valid structure
    /// </summary>
    public const int STRUCTURE_LAYER = 9;

    [Tooltip("The maximum development level for the structure")]
    public int MaxLevel = 1;


    [Tooltip("The initial development level for the structure (0-MaxLevel)")]
    public int StartingLevel = 1;

    [Tooltip("The current durability level for the structure (0-100")]
    public GameObject Halo;

    public Sprite ReadyHalo;
    public Sprite ActiveHalo;

    public GameObject RBCollider;

    /// <summary>
    /// Structure used as a data map for the current Sprite based on 
    /// the development level and HP levels for the structure
    /// </summary>
    [System.Serializable]
    public struct SpriteStateMap
    {
        public int Level;
        public Sprite ObjectSprite;
        public GameObject Halo;
    }

    /// <summary>
    /// Needs one entry per reachable level, 0..MaxLevel. A duplicate Level makes Init throw, and a
    /// missing one makes rendering throw.
    /// </summary>
    public SpriteStateMap[] spriteStateMap;

    #endregion

    #region Variables
    /// <summary>
    /// Dictionary where state Sprite/HP values are loaded during Init
    /// </summary>
    protected Dictionary<int, SpriteStateMap> spriteStateMapDictionary;
    /// <summary>
    /// Sprite renderer for this game object
    /// </summary>
    protected SpriteRenderer selfRenderer;

    /// <summary>
    /// Current development level for the Structure
    /// </summary>
    public int CurrentLevel;
    #endregion

    public override void Init()
    {
        base.Init();
        // Initialize the state map dictionary
        spriteStateMapDictionary = new Dictionary<int, SpriteStateMap>();
        foreach (SpriteStateMap item in spriteStateMap)
        {
            spriteStateMapDictionary.Add(item.Level, item);
        }

        selfRenderer = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
        CurrentLevel = StartingLevel;
        CurrentHP = StartingHP;
        RenderObjectLevel();
    }

    /// <summary>
    /// Render the Sprite based on the current Development Level and HP for this structure
    /// </summary>
    virtual protected void RenderObjectLevel()
    {
        // Get state map from dictionary based on current level
        SpriteStateMap stateMap = spriteStateMapDictionary[CurrentLevel];

        // Turn off Halo for this structure
        if (Halo != null) {
            // The old halo is hidden before being replaced, or the previous level's halo would
            // stay visible.
            SetHaloState(false);
        }
        Halo = stateMap.Halo;
        // The new halo shows only while the player stands in the trigger.
        SetHaloState(Active);

        selfRenderer.sprite = stateMap.ObjectSprite;
        // Destroyed only at level 0 with no HP left. The collider then moves to the destroyed
        // layer.
        if (CurrentLevel <= 0 && CurrentHP <= 0)
        {
            Destroyed = true;
            RBCollider.layer = DESTROYED_STRUCTURE_LAYER;
        }
        else
        {
            Destroyed = false;
            RBCollider.layer = STRUCTURE_LAYER;
        }
    }

    /// <summary>
    /// Flag that will be set if the structure is "Active" or cleared if not
    /// </summary>
    public bool Active { get; set; }


    /// <summary>
    /// Running out of HP drops one level instead of removing the structure.
    /// </summary>
    protected override void HPZero()
    {
        PowerDown();

    }
    /// <summary>
    /// Raises the level and refills empty HP. At MaxLevel it only heals to MaxHP. It returns false
    /// when neither applies.
    /// </summary>
    virtual public bool PowerUp()
    {
        if (CurrentLevel < MaxLevel)
        {
            CurrentLevel++;
            if (CurrentHP <= 0)
            {
                // Adds rather than sets, so a deficit carries over: HP -3 with MaxHP 10 becomes 7.
                CurrentHP += MaxHP;
            }

            RenderObjectLevel();
            return true;
        }
        else if (CurrentHP < MaxHP)
        {
            CurrentHP = MaxHP;
            return true;
        }

        return false;
    }
    virtual public bool PowerDown()
    {
        if (CurrentLevel > 0)
        {
            CurrentLevel--;
            // Overflow damage carries over: HP -2 with MaxHP 10 leaves 8 at the lower level.
            CurrentHP += MaxHP;
            RenderObjectLevel();
            return true;
        }
        else
        {
            // At level 0 it re-renders so the destroyed state and layer are applied.
            RenderObjectLevel();
            return false;
        }
    }

    protected void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log(this.name + ":" + collision.name + " entered " + this.name + " space.");
        LevelObjectBase lob = collision.GetComponent<LevelObjectBase>();
        // Only the player turns the halo on or off.
        if (lob != null && lob.ObjectType == LevelObjectType.Player)
        {
            SetActive();
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        Debug.Log(this.name + ":" + collision.name + " exited " + this.name + " space.");
        LevelObjectBase lob = collision.GetComponent<LevelObjectBase>();
        if (lob != null && lob.ObjectType == LevelObjectType.Player)
        {
            SetInactive();
        }
    }



    public void SetActive()
    {
        Active = true;
        SetHaloState(Active);
    }

    public void SetInactive()
    {
        Active = false;
        SetHaloState(Active);
    }

    void SetHaloState(bool state) {
        if (Halo != null) {
            Halo.SetActive(state);
        }
    }

    /// <summary>
    /// Goo is spent only when PowerUp succeeds.
    /// </summary>
    virtual public bool PlayerAction(Necromancer player)
    {
        if (player.HasGoo && PowerUp())
        {
            player.UseGoo(1);
            return true;
        }

        return false;
    }
}
