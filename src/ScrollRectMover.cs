using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
	/// <summary>
	/// Scrolls a ScrollRect's content so that a slot comes to the start of the view.
	/// </summary>
	public class ScrollRectMover : MonoBehaviour
	{
		[SerializeField] private ScrollRect scrollRect;

		public ScrollRect ScrollRect { get => scrollRect; set => scrollRect = value; }

		public void ScrollTo(RectTransform target)
		{
			ScrollRect.content.anchoredPosition = -target.anchoredPosition;
		}
	}
}
