/*
 * Moves a race through its Status values. Start sets STAT_GAME, calls SetBoxItems and
 * FlurryCheckBoxItem on the game-front canvas and starts that canvas's UIUpdate coroutine.
 * OnGameOver sets STAT_GAMEEND and shows the end canvas with its Failed marker, OnScoreEnd
 * disables the goal box's collider, and OnGameEnd fades back into MainMultiplayer over 0.4
 * seconds. Each of these three coroutines finishes in a single step.
 */
using UnityEngine;
using System.Collections;

namespace Multiplayer
{
    public class GameControl : MonoBehaviour
    {
        public enum GameStatus
        {
            STAT_NULL,
            STAT_HOME,
            STAT_GAME,
            STAT_GAMEEND
        }

        public GameStatus Status;
        public int Players;
        public bool SyncCheck;
        public GameObject GameEndFrontCanvas;

        //############################
        //  The race begins
        //############################
        public void Start()
        {
            Status = GameStatus.STAT_GAME;
            // If the canvas is missing or inactive, front is null and the next call throws.
            GameFrontCanvasControl front = FindObjectOfType<GameFrontCanvasControl>();
            front.SetBoxItems();
            front.FlurryCheckBoxItem();
            front.CubeUICheck = true;
            front.StartCoroutine(front.UIUpdate());
        }

        //############################
        //  Race given up: the result
        //############################
        public IEnumerator OnGameOver()
        {
            Status = GameStatus.STAT_GAMEEND;
            GameEndFrontCanvas.SetActive(true);
            GameEndFrontCanvas.GetComponent<GameEndFrontCanvasControl>().Failed.SetActive(true);
            yield break;
        }

        //############################
        //  The race's scoring closes
        //############################
        public IEnumerator OnScoreEnd()
        {
            GameObject.Find("runway1/GoalTargetBox12").GetComponent<BoxCollider>().enabled = false;
            yield break;
        }

        //############################
        //  Back to the mode's start
        //############################
        public IEnumerator OnGameEnd()
        {
            SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("MainMultiplayer", 0.4f);
            yield break;
        }
    }
}
