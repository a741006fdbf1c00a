/*
 * Adds to the saved coin total: AddCoin reads the Coin key (0 when unsaved), adds the amount and
 * saves at once.
 */
using UnityEngine;

namespace Multiplayer
{
    public class CoinControl : MonoBehaviour
    {
        private const string COIN_KEY = "Coin";

        //############################
        //  Saved coins
        //############################
        public void AddCoin(int coin)
        {
            PlayerPrefs.SetInt(COIN_KEY, PlayerPrefs.GetInt(COIN_KEY) + coin);
            PlayerPrefs.Save();
        }
    }
}
