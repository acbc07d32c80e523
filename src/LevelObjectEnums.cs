using UnityEngine;

/// <summary>
/// The objecbt's faction affilation
/// </summary>
public enum LevelObjectFaction {
    /// <summary>
    /// Listed first, so an unset field defaults to Unknown.
    /// </summary>
    Unknown,
    Human,
    Zombie,
}
/// <summary>
/// The generic object type if there is a desire for handling a cluster of types in the same way
/// </summary>
public enum LevelObjectType
{
    /// <summary>
    /// Listed first, so an unset field defaults to Unknown.
    /// </summary>
    Unknown,
    Player,
    Tower,
    Wall,
    Knight,
    Zombie,
    GraveStone
}
