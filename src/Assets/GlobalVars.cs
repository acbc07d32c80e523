/*
 * Holds a static flag for whether the player can take damage, starting true.
 */
using UnityEngine;

namespace Assets
{
    public class GlobalVars : MonoBehaviour
    {

        public static bool CanPlayerTakeDamage = true;
    }
}
