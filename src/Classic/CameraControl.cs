/*
 * Turns the object about its x axis with a Rotate coroutine: RotateToGUI aims it at -90 degrees
 * and RotateToInit at the x angle saved in Awake, and each stops any running Rotate first. Rotate
 * eases x the short way round over rotateTimeToPictures seconds, then sets the exact target.
 */
using System.Collections;
using UnityEngine;

namespace Classic
{
	public class CameraControl : MonoBehaviour
	{
		public float rotateTimeToPictures = 1f;

		private float initAngle;

		private void Awake()
		{
			this.initAngle = base.transform.eulerAngles.x;
		}

		private void RotateToGUI()
		{
			base.StopCoroutine("Rotate");
			base.StartCoroutine("Rotate", -90f);
		}

		private void RotateToInit()
		{
			base.StopCoroutine("Rotate");
			base.StartCoroutine("Rotate", this.initAngle);
		}

		private IEnumerator Rotate(float angle)
		{
			Vector3 from = base.transform.eulerAngles;
			for (float t = 0f; t < this.rotateTimeToPictures; t += Time.deltaTime)
			{
				base.transform.eulerAngles = new Vector3(Mathf.LerpAngle(from.x, angle, t / this.rotateTimeToPictures), from.y, from.z);
				yield return null;
			}
			base.transform.eulerAngles = new Vector3(angle, from.y, from.z);
		}
	}
}
