using System.Collections;
using UnityEngine;

namespace Classic
{
	public class InputControl : MonoBehaviour
	{
		// a tap on the map below the top strip (the buttons') starts the next stage
		private IEnumerator OnStartMapInput()
		{
			for (;;)
			{
				yield return null;
				// mousePosition counts from the bottom, so on a 1280-high screen a tap in the top
				// 256 pixels is ignored.
				if (Input.GetMouseButtonDown(0) && Input.mousePosition.y < Screen.height * 0.8f)
				{
					break;
				}
			}
			base.GetComponent<GameControl>().StartStage();
			yield break;
		}
	}
}
