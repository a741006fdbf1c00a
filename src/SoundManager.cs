/*
 * Plays and stops sounds by child name. GetSource finds the named child's AudioSource. Play and
 * Stop either act at once or start Fade as a coroutine, which moves the volume to its target over
 * fadeTime and stops the source afterwards when fading out.
 */
using System.Collections;
using UnityEngine;

// each sound is a child object of that name with an AudioSource
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
	public float fadeTime = 0.3f;

	public void Play(string name, bool loop = false, bool fadeIn = false, float volume = 1f)
	{
		AudioSource source = this.GetSource(name);
		source.loop = loop;
		source.volume = (fadeIn ? 0f : volume);
		source.Play();
		if (fadeIn)
		{
			base.StartCoroutine(this.Fade(source, volume, false));
		}
	}

	public void Stop(string name, bool fadeOut = false)
	{
		AudioSource source = this.GetSource(name);
		if (fadeOut)
		{
			base.StartCoroutine(this.Fade(source, 0f, true));
		}
		else
		{
			source.Stop();
		}
	}

	private AudioSource GetSource(string name)
	{
		return base.transform.Find(name).GetComponent<AudioSource>();
	}

	private IEnumerator Fade(AudioSource source, float volume, bool stop)
	{
		float from = source.volume;
		// At 30 frames a second, a fadeTime of 0.3 gives about nine or ten steps, and t never
		// reaches the full fade inside the loop, so the volume is set to the exact target after
		// it.
		for (float t = 0f; t < this.fadeTime; t += Time.deltaTime)
		{
			source.volume = Mathf.Lerp(from, volume, t / this.fadeTime);
			yield return null;
		}
		source.volume = volume;
		if (stop)
		{
			source.Stop();
		}
	}
}
