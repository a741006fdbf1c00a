/*
 * Has no members, so adding it changes no behaviour.
 */
using UnityEngine;

namespace Multiplayer
{
    public class MapControl : MonoBehaviour
    {
    }
}
