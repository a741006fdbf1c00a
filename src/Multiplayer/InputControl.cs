/*
 * Carries only the public IgnoreUp flag, which this class never reads.
 */
using UnityEngine;

namespace Multiplayer
{
    public class InputControl : MonoBehaviour
    {
        public bool IgnoreUp;
    }
}
