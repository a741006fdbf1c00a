/*
 * Awake finds the PostCard child's Image, and SetPostCardImage gives it the postCards sprite at an
 * index that must lie inside the array.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Classic
{
	public class PostCardCanvasControl : MonoBehaviour
	{
		public Sprite[] postCards;

		private Image postCard;

		private void Awake()
		{
			this.postCard = base.transform.Find("PostCard").GetComponent<Image>();
		}

		public void SetPostCardImage(int postCardNum)
		{
			this.postCard.sprite = this.postCards[postCardNum];
		}
	}
}
