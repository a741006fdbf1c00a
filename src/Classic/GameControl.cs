/*
 * Moves play between the map and a stage. Awake hands OnGameStart to GUIControl, which runs it to
 * set home status and start InputControl's map input coroutine. StartStage switches the status and
 * GUI flags to the stage, and OnGameOver saves progress on a clear and then switches back.
 */
using System.Collections;
using UnityEngine;

namespace Classic
{
	public class GameControl : MonoBehaviour
	{
		public enum GameStatus
		{
			STAT_NULL,
			STAT_HOME,
			STAT_GAME
		}

		public GameControl.GameStatus Status;

		public bool isTutorial;

		public GameObject blinkMarker;

		private GUIControl m_guiControl;

		private void Awake()
		{
			this.m_guiControl = base.GetComponent<GUIControl>();
			this.m_guiControl.OnGameStart = new GUIControl.IEAction(this.OnGameStart);
		}

		public int GetNextStage()
		{
			return PlayerPrefs.GetInt("NextStage");
		}

		public void StartBlink()
		{
			this.blinkMarker.SetActive(true);
		}

		public void StopBlink()
		{
			this.blinkMarker.SetActive(false);
		}

		private IEnumerator OnGameStart()
		{
			this.Status = GameControl.GameStatus.STAT_HOME;
			base.GetComponent<InputControl>().StartCoroutine("OnStartMapInput");
			yield break;
		}

		public void StartStage()
		{
			// An unsaved NextStage reads as 0, so every stage played before the first clear is the
			// tutorial.
			this.isTutorial = (this.GetNextStage() == 0);
			this.Status = GameControl.GameStatus.STAT_GAME;
			this.m_guiControl.mapFlag = false;
			this.m_guiControl.stageFlag = true;
		}

		private IEnumerator OnGameOver(bool isClear)
		{
			if (isClear)
			{
				PlayerPrefs.SetInt("NextStage", this.GetNextStage() + 1);
				PlayerPrefs.Save();
			}
			this.m_guiControl.stageFlag = false;
			this.m_guiControl.mapFlag = true;
			// OnGameOver has no yield, so the save and flag changes happen when it is called; only
			// OnGameStart's steps wait until the caller iterates the result.
			return this.OnGameStart();
		}
	}
}
