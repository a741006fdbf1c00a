/*
 * Declares the five player colours as an enum nested in NetworkController, numbered 0 to 4 in
 * order.
 */
namespace Multiplayer
{
    public class NetworkController
    {
        // the players' colours, in order
        public enum NETWORK_PLAYERCOLOR
        {
            NETWORK_PLAYER_WHITE,
            NETWORK_PLAYER_YELLOW,
            NETWORK_PLAYER_RED,
            NETWORK_PLAYER_BLUE,
            NETWORK_PLAYER_GREE
        }
    }
}
