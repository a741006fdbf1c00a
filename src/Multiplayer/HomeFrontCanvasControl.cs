/*
 * An empty behaviour: adding it gives the object no logic.
 */
using UnityEngine;

namespace Multiplayer
{
    public class HomeFrontCanvasControl : MonoBehaviour
    {
    }
}
