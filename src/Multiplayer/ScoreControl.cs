/*
 * Keeps a player's race results. Update adds each frame's scaled deltaTime to m_ClearTime only
 * while the GameControl on the same object is in STAT_GAME, so time spent in other statuses is not
 * counted.
 */
using UnityEngine;

namespace Multiplayer
{
    public class ScoreControl : MonoBehaviour
    {
        public int Rank;
        public int FailedCount;
        public int m_GetCoinPoint;
        public float m_ClearTime;
        private GameControl m_gameControl;

        void Awake()
        {
            m_gameControl = GetComponent<GameControl>();
        }

        //############################
        //  The race's time
        //############################
        void Update()
        {
            if (m_gameControl.Status == GameControl.GameStatus.STAT_GAME)
            {
                m_ClearTime += Time.deltaTime;
            }
        }
    }
}
