/*
 * A singleton that holds cube positions and the local player's colour, and forwards item use to
 * RaceServer with both the colour and the item sent as enum names, such as ITEM_METEOR.
 */
using UnityEngine;

namespace Multiplayer
{
    public class GameNetHandle : SingleInstance<GameNetHandle>
    {
        public enum MULTIPLAYER_ITEM
        {
            ITEM_SKIP,
            ITEM_SHOOTINGSTAR,
            ITEM_METEOR
        }

        // the own cube, then the other players' in colour order
        public Vector3 cubePos;
        public Vector3 cubePos1;
        public Vector3 cubePos2;
        public Vector3 cubePos3;
        public Vector3 cubePos4;
        public NetworkController.NETWORK_PLAYERCOLOR playerColor0;

        //############################
        //  Game to network
        //############################
        public void G2N_PlayerUseItem(MULTIPLAYER_ITEM item)
        {
            // The server gets names, not numbers, so renaming an enum member changes what is sent.
            RaceServer.PlayerUseItem(playerColor0.ToString(), item.ToString());
        }
    }
}
