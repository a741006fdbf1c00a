/*
 * Draws a Unity immediate-mode GUI that, on each OnGUI call, takes one of four paths: starting
 * OnGameStart once, drawing the map (a cube, a ring of constellation pictures and a share/postcard
 * toggle), drawing the stage (a stop button and pause overlay), or fading both buttons out.
 * Timestamps written in one mode are read in the others, so buttons fade in or out after a mode
 * switch. Pausing sets Time.timeScale to 0. The play and back buttons set it back to 1 before
 * starting short coroutines. Awake must find an object named "PostCardCanvas" and a GameControl on
 * this object before OnGUI runs.
 */
using System.Collections;
using UnityEngine;

namespace Classic
{
	public class GUIControl : MonoBehaviour
	{
		/// <summary>
		/// Coroutine signature for OnGameStart, which the first OnGUI call starts exactly once.
		/// </summary>
		public delegate IEnumerator IEAction();

		public GUISkin skin;

		public GUISkin mainSkin;

		public GUIControl.IEAction OnGameStart;

		public Texture title;

		public Texture shareButton;

		public Texture stopButton;

		public Texture playButton;

		public Texture playButtonOn;

		public Texture backButton;

		public Texture backButtonOn;

		public Texture buttonShadow;

		public Texture stopBox;

		public Texture cube;

		public Texture[] pictures;

		public bool mapFlag = true;

		public bool stageFlag;

		public bool isPostCardShow;

		public bool isPostCardScene;

		public string debugString = "debug";

		/// <summary>
		/// Starts true so the first OnGUI call starts OnGameStart and draws neither the map nor the
		/// stage that frame.
		/// </summary>
		private bool gameStartFlag = true;

		/// <summary>
		/// Time base for Blink and BlinkAlpha, set in Awake.
		/// </summary>
		private float time;

		private float showTime;

		private float concealTime;

		private float stopButtonShowTime;

		private float stopButtonConcealTime;

		public bool picturesFlag;

		public bool stopFlag;

		public bool focusOut;

		/// <summary>
		/// Time of the last postcard toggle, which drives the slide animation in DrawTexture.
		/// </summary>
		public float picturesTime;

		private bool picturesReady;

		/// <summary>
		/// Captured once when the component is constructed; every rect scales normalized
		/// coordinates by w and h.
		/// </summary>
		private int w = Screen.width;

		private int h = Screen.height;

		private Vector2 cubeCenter = new Vector2(0.5f, 0.4f);

		private float cubeLength = 0.15f;

		private float constellationLength = 0.09f;

		private string suffix = ".png";

		private Vector2 buttonPosition = new Vector2(0.85f, 0.001f);

		/// <summary>
		/// Holds the normal play texture while the pressed texture is shown for 0.1 seconds.
		/// </summary>
		private Texture playButtonTmp;

		private Texture backButtonTmp;

		private GameControl m_gameControl;

		private GameObject postCardCanvas;

		private PostCardCanvasControl m_postCardControl;

		private void Awake()
		{
			this.stopFlag = false;
			this.time = Time.time;
			// Setting this 2 seconds in the past puts the ring off screen at startup: with
			// picturesFlag false, DrawTexture lifts items by 2^3/6 ≈ 1.33 screen heights.
			this.picturesTime = Time.time - 2f;
			this.picturesReady = true;
			this.postCardCanvas = GameObject.Find("PostCardCanvas");
			this.m_postCardControl = this.postCardCanvas.GetComponent<PostCardCanvasControl>();
			this.postCardCanvas.SetActive(false);
			this.m_gameControl = base.GetComponent<GameControl>();
		}

		private IEnumerator Start()
		{
			this.m_gameControl.StopBlink();
			// StopBlink runs, then the coroutine yields one frame.
			yield return null;
			yield break;
		}

		private void OnApplicationFocus(bool focusStatus)
		{
			if (!focusStatus)
			{
				this.focusOut = true;
			}
		}

		private void OnGUI()
		{
			GUI.skin = this.skin;
			// Blinking is stopped on every GUI call and restarted only in the map branch, so it
			// runs only while the map is shown.
			this.m_gameControl.StopBlink();
			if (this.gameStartFlag)
			{
				this.gameStartFlag = false;
				base.StartCoroutine(this.OnGameStart());
			}
			else if (this.mapFlag)
			{
				this.m_gameControl.StartBlink();
				this.ShowButton();
				this.DrawCube();
				for (int i = 0; i < this.maxPictureNumber(); i++)
				{
					this.DrawConstellation(i);
				}
				// Buttons stay inactive until the camera rotation time has passed since the last
				// toggle, and only from stage 4 on.
				if (Time.time - this.picturesTime > base.GetComponent<CameraControl>().rotateTimeToPictures && this.m_gameControl.GetNextStage() >= 4)
				{
					// The invisible hit area is 0.2×0.2 of the screen, twice the size of the drawn
					// 0.1 icon. Presses are ignored while a postcard is shown.
					if (GUI.Button(new Rect(this.w * this.buttonPosition.x, this.h * this.buttonPosition.y, this.w * 0.2f, this.h * 0.2f), string.Empty) && !this.isPostCardShow)
					{
						this.OnPushPostCardBlinkButton();
					}
					if (this.picturesReady && this.picturesFlag)
					{
						for (int j = 0; j < this.maxPictureNumber(); j++)
						{
							if (GUI.Button(new Rect(this.w * (this.GetConstellationCenter(j).x - this.constellationLength), this.h * (this.GetConstellationCenter(j).y - this.constellationLength), this.w * this.constellationLength * 1.9f, this.h * this.constellationLength * 1.3f), string.Empty))
							{
								SingletonMonoBehaviour<SoundManager>.Instance.Play("tap", false, false, 1f);
								this.ShowPostCard(j);
							}
						}
					}
				}
				// These update every map frame. When the map is left, the share button fades out
				// from full alpha over 1 second. The stop button stays invisible for 2 seconds,
				// then fades in over 1 second.
				this.concealTime = Time.time;
				this.stopButtonShowTime = Time.time + 2f;
			}
			else if (this.stageFlag)
			{
				this.ShowStopButton();
				// During the tutorial the stop button neither draws nor responds.
				if (GUI.Button(new Rect(this.w * this.buttonPosition.x, this.h * this.buttonPosition.y, this.w * 0.2f, this.h * 0.2f), string.Empty) && !this.m_gameControl.isTutorial)
				{
					this.OnPushStopButton();
				}
				if (this.stopFlag)
				{
					GUI.DrawTexture(new Rect(0f, 0f, this.w, this.h), this.stopBox, ScaleMode.StretchToFill, true);
					if (GUI.Button(new Rect(this.w * 0.3f, this.h * 0.3f, this.w * 0.4f, this.h * 0.2f), this.playButton))
					{
						this.playButtonTmp = this.playButton;
						this.playButton = this.playButtonOn;
						SingletonMonoBehaviour<SoundManager>.Instance.Play("tap", false, false, 1f);
						// Time scale is restored first because WaitForSeconds uses scaled time and
						// would never finish at zero.
						Time.timeScale = 1f;
						base.StartCoroutine("tapPlayButton");
					}
					if (GUI.Button(new Rect(this.w * 0.3f, this.h * 0.5f, this.w * 0.4f, this.h * 0.2f), this.backButton))
					{
						this.backButtonTmp = this.backButton;
						this.backButton = this.backButtonOn;
						SingletonMonoBehaviour<SoundManager>.Instance.Play("tap", false, false, 1f);
						Time.timeScale = 1f;
						base.StartCoroutine("tapBackButton");
					}
				}
				// On returning to the map, the share button waits 2 seconds before fading in. In
				// the fallback branch, the stop button keeps alpha at 1 or above for 1 second,
				// then fades to 0 over the next second.
				this.showTime = Time.time + 2f;
				this.stopButtonConcealTime = Time.time + 1f;
			}
			else
			{
				// With neither mode active, both buttons fade out using the timestamps stored by
				// the last active mode.
				this.ConcealButton();
				this.ConcealStopButton();
			}
		}

		private IEnumerator tapPlayButton()
		{
			yield return new WaitForSeconds(0.1f);
			this.playButton = this.playButtonTmp;
			this.stopFlag = false;
			yield break;
		}

		private IEnumerator tapBackButton()
		{
			yield return new WaitForSeconds(0.1f);
			this.backButton = this.backButtonTmp;
			this.stopFlag = false;
			// Leaving the pause menu by Back hands control to GameControl's OnGameOver coroutine
			// with false.
			this.m_gameControl.StartCoroutine("OnGameOver", false);
			yield break;
		}

		public void ResetShowButtonTime()
		{
			// Makes the share button fade in from zero over the next second.
			this.showTime = Time.time;
		}

		public bool IsMap()
		{
			return this.mapFlag;
		}

		private void DrawConstellation(int i)
		{
			Color color = GUI.color;
			// The blink phase uses the same angle as the ring position, so brightness travels
			// around the ring.
			GUI.color = new Color(1f, 1f, 1f, this.Blink(Mathf.PI * (30f * i - 60f) / 180f));
			this.DrawTexture(this.pictures[i], this.GetConstellationCenter(i), this.constellationLength, this.constellationLength);
			GUI.color = color;
		}

		private Vector2 GetConstellationCenter(int i)
		{
			// The angle is 30i−60 degrees, giving 12 slots around the cube. The y term is scaled
			// by w/h, so the radius is 0.38·w pixels on both axes. For i=0 (−60°), x = 0.5 +
			// 0.38·0.5 = 0.69.
			return this.cubeCenter + 0.38f * new Vector2(Mathf.Cos(Mathf.PI * (30f * i - 60f) / 180f), Mathf.Sin(Mathf.PI * (30f * i - 60f) / 180f) * this.w / this.h);
		}

		private void DrawCube()
		{
			this.DrawTexture(this.cube, this.cubeCenter, this.cubeLength, this.cubeLength);
		}

		private void DrawTexture(Texture texture, Vector2 center, float lengthx, float lengthy)
		{
			// When pictures are on, the y offset starts at −rotateTimeToPictures screen heights
			// and reaches 0 once that time has passed, sliding items down into place. When
			// pictures are off, items rise by t³/6 screen heights, for example 1/6 after 1 second.
			if (this.picturesFlag)
			{
				GUI.DrawTexture(new Rect(this.w * (center.x - lengthx), this.h * (center.y - lengthy + Mathf.Min(Time.time - this.picturesTime - base.GetComponent<CameraControl>().rotateTimeToPictures, 0f)), this.w * lengthx * 2f, this.h * lengthy * 2f), texture, ScaleMode.ScaleToFit);
			}
			else if (!this.picturesFlag)
			{
				GUI.DrawTexture(new Rect(this.w * (center.x - lengthx), this.h * (center.y - lengthy - Mathf.Pow(Time.time - this.picturesTime, 3f) / 6f), this.w * lengthx * 2f, this.h * lengthy * 2f), texture, ScaleMode.ScaleToFit);
			}
		}

		private float BlinkAlpha()
		{
			// Rises from 0 to about 0.30 over 4 seconds, jumps to 0.3 and climbs to 1.1 over the
			// next second, then oscillates between 0.5 and 1.
			if (Time.time - this.time < 4f)
			{
				return (Time.time - this.time) / 13.3f;
			}
			if (Time.time - this.time < 5f)
			{
				return (Time.time - this.time - 4f) * 0.8f + 0.3f;
			}
			return (Mathf.Sin((Time.time - this.time - 4.6f) * 3f) + 3f) / 4f;
		}

		private float Blink(float gap)
		{
			// Ranges from 0.2 to 1, so a picture never fully disappears.
			return (Mathf.Sin((Time.time - this.time) * 2f - gap) + 1.5f) / 2.5f;
		}

		private int maxPictureNumber()
		{
			// Stage 47 gives all 12 pictures instead of floor(47/4)=11. Otherwise every 4 stages
			// add one picture, so stage 12 gives 3.
			if (Mathf.Floor(this.m_gameControl.GetNextStage()) == 47f)
			{
				return 12;
			}
			return (int)Mathf.Floor(this.m_gameControl.GetNextStage() / 4f);
		}

		public bool IsPaused()
		{
			return this.stopFlag;
		}

		private void ShowButton()
		{
			Color color = GUI.color;
			// Adding a color whose alpha is the difference replaces only the alpha and keeps the
			// RGB of GUI.color.
			GUI.color = color + new Color {
				a = this.ShowAlpha() - color.a
			};
			GUI.DrawTexture(new Rect(this.w * this.buttonPosition.x, this.h * this.buttonPosition.y, this.w * 0.1f, this.h * 0.1f), this.shareButton, ScaleMode.ScaleToFit, true);
			GUI.color = color;
		}

		private void ConcealButton()
		{
			Color color = GUI.color;
			GUI.color = color + new Color {
				a = this.ConcealAlpha() - color.a
			};
			GUI.DrawTexture(new Rect(this.w * this.buttonPosition.x, this.h * this.buttonPosition.y, this.w * 0.1f, this.h * 0.1f), this.shareButton, ScaleMode.ScaleToFit, true);
			GUI.color = color;
		}

		private float ShowAlpha()
		{
			if (this.m_gameControl.GetNextStage() >= 4)
			{
				// Below stage 4 the share button stays invisible. Otherwise it fades in over 1
				// second from showTime; alpha stays at or below 0 while showTime is in the future.
				return Mathf.Min(Time.time - this.showTime, 1f);
			}
			return 0f;
		}

		private float ConcealAlpha()
		{
			if (this.m_gameControl.GetNextStage() >= 4)
			{
				return 1f - Mathf.Min(Time.time - this.concealTime, 1f);
			}
			return 0f;
		}

		private void ShowStopButton()
		{
			if (!this.m_gameControl.isTutorial)
			{
				Color color = GUI.color;
				GUI.color = color + new Color {
					a = this.ShowStopButtonAlpha() - color.a
				};
				GUI.DrawTexture(new Rect(this.w * this.buttonPosition.x, this.h * this.buttonPosition.y, this.w * 0.1f, this.h * 0.1f), this.buttonShadow, ScaleMode.ScaleToFit, true);
				GUI.DrawTexture(new Rect(this.w * this.buttonPosition.x, this.h * this.buttonPosition.y, this.w * 0.1f, this.h * 0.1f), this.stopButton, ScaleMode.ScaleToFit, true);
				GUI.color = color;
			}
		}

		private void ConcealStopButton()
		{
			Color color = GUI.color;
			GUI.color = color + new Color {
				a = this.ConcealStopButtonAlpha() - color.a
			};
			GUI.DrawTexture(new Rect(this.w * this.buttonPosition.x, this.h * this.buttonPosition.y, this.w * 0.1f, this.h * 0.1f), this.buttonShadow, ScaleMode.ScaleToFit, true);
			GUI.DrawTexture(new Rect(this.w * this.buttonPosition.x, this.h * this.buttonPosition.y, this.w * 0.1f, this.h * 0.1f), this.stopButton, ScaleMode.ScaleToFit, true);
			GUI.color = color;
		}

		private float ShowStopButtonAlpha()
		{
			// This is at or below 0 until stopButtonShowTime, then reaches 1 a second later.
			return Mathf.Min(Time.time - this.stopButtonShowTime, 1f);
		}

		private float ConcealStopButtonAlpha()
		{
			return 1f - Mathf.Min(Time.time - this.stopButtonConcealTime, 1f);
		}

		private void ShowPostCard(int postCardNum)
		{
			// Turning pictures off also hides the ring buttons while the postcard canvas is
			// active.
			this.picturesFlag = false;
			this.postCardCanvas.SetActive(true);
			this.m_postCardControl.SetPostCardImage(postCardNum);
			this.isPostCardShow = true;
		}

		public void HidePostCard()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap", false, false, 1f);
			// Restores the ring at once. picturesTime is not reset, so there is no slide-in.
			this.picturesFlag = true;
			this.isPostCardShow = false;
			this.postCardCanvas.SetActive(false);
		}

		public void OnPushPostCardBlinkButton()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap", false, false, 1f);
			// Turning on stops map input, turns the camera to the GUI view and stores BlinkFlag as
			// 0. Turning off reverses the input and camera changes.
			this.picturesFlag = !this.picturesFlag;
			if (this.picturesFlag)
			{
				base.GetComponent<InputControl>().StopCoroutine("OnStartMapInput");
				Camera.main.SendMessage("RotateToGUI");
				PlayerPrefs.SetInt("BlinkFlag", 0);
				this.isPostCardScene = true;
			}
			else
			{
				base.GetComponent<InputControl>().StartCoroutine("OnStartMapInput");
				Camera.main.SendMessage("RotateToInit");
				this.isPostCardScene = false;
			}
			// Restarts the slide animation that DrawTexture computes from this time.
			this.picturesTime = Time.time;
		}

		public void OnPushStopButton()
		{
			// If focus was lost earlier, this call only clears focusOut and leaves the pause state
			// unchanged.
			if (this.focusOut)
			{
				this.focusOut = false;
				return;
			}
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap", false, false, 1f);
			this.stopFlag = !this.stopFlag;
			if (this.stopFlag)
			{
				Time.timeScale = 0f;
			}
			else
			{
				Time.timeScale = 1f;
			}
		}

		private void OnApplicationPause(bool pauseStatus)
		{
			if (pauseStatus)
			{
				// On pause, the stop button is toggled unless in the tutorial. On resume, it is
				// toggled again only while the game status is STAT_GAME.
				SingletonMonoBehaviour<FadeManager>.Instance.Paused = true;
				if (!this.m_gameControl.isTutorial)
				{
					this.OnPushStopButton();
				}
			}
			else if (this.m_gameControl.Status == GameControl.GameStatus.STAT_GAME)
			{
				this.OnPushStopButton();
			}
		}
	}
}
