/*
 * Fills a TextMeshPro text with the localized string for its key at Start; a key with no entry
 * shows the key itself, and a missing text reference is skipped.
 */
using TMPro;
using UnityEngine;

namespace MelsaVo
{
	public class LocalizationModule : MonoBehaviour
	{
		[SerializeField] private string key;
		[SerializeField] private TMP_Text localizableText;
		[SerializeField] private bool toLower;

		public string Key { get => key; set => key = value; }
		public TMP_Text LocalizableText { get => localizableText; set => localizableText = value; }
		public bool ToLower { get => toLower; set => toLower = value; }

		private void Start()
		{
			LocalizeText();
		}

		public void LocalizeText()
		{
			string text = Localizator.GetText(Key);

			// A set flag makes the text uppercase.
			if (ToLower == true) text = text.ToUpper();

			if (LocalizableText != null)
			{
				LocalizableText.SetText(text);
			}
		}
	}
}
