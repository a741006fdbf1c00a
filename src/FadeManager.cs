/*
 * Keeps a single fader across level loads: Awake destroys any copy that is not the Instance and
 * marks the first one to survive loads. LoadLevel starts TransScene, which waits delay seconds,
 * raises fadeAlpha from 0 to 1 over interval, requests the load, waits one frame and then lowers
 * fadeAlpha back to 0. Meanwhile OnGUI covers the screen in black at that alpha.
 */
using System.Collections;
using UnityEngine;

// fades the screen out, loads a level and fades it in again; survives the load
public class FadeManager : SingletonMonoBehaviour<FadeManager>
{
	public bool Paused;

	public Texture fadeTexture;

	private float fadeAlpha;

	private void Awake()
	{
		if (this != SingletonMonoBehaviour<FadeManager>.Instance)
		{
			Object.Destroy(base.gameObject);
			return;
		}
		Object.DontDestroyOnLoad(base.gameObject);
	}

	private void OnGUI()
	{
		if (this.fadeAlpha > 0f)
		{
			GUI.color = new Color(0f, 0f, 0f, this.fadeAlpha);
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), this.fadeTexture);
		}
	}

	public void LoadLevel(string scene, float interval, float delay = 0f)
	{
		base.StartCoroutine(this.TransScene(scene, interval, delay));
	}

	private IEnumerator TransScene(string scene, float interval, float delay)
	{
		yield return new WaitForSeconds(delay);
		for (float t = 0f; t < interval; t += Time.deltaTime)
		{
			this.fadeAlpha = t / interval;
			yield return null;
		}
		this.fadeAlpha = 1f;
		Application.LoadLevel(scene);
		yield return null;
		for (float t = 0f; t < interval; t += Time.deltaTime)
		{
			this.fadeAlpha = 1f - t / interval;
			yield return null;
		}
		this.fadeAlpha = 0f;
	}
}
