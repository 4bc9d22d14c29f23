/*
 * Loads a key-to-text table for the current Game.Language from strings.xml under the data folder,
 * falling back to the Resources asset when that load throws, then serves lookups. Each Row gives
 * the key from its first child's first child and the text from its last child's first child; empty
 * keys and repeats after the first are skipped. Initialize also sets the window title through the
 * Windows user32 API.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;

namespace MelsaVo
{
	public class Localizator
	{
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern System.IntPtr FindWindow(string lpClassName, string lpWindowName);
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern bool SetWindowText(System.IntPtr hwnd, string lpString);

		private static Dictionary<string, string> text = new Dictionary<string, string>();

		public static Dictionary<string, string> Text { get => text; set => text = value; }

		public static void Initialize()
		{
			Text = new Dictionary<string, string>();
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			XmlNodeList rowNodeList;
			try
			{
				document.Load(Application.dataPath + "/Resources/Localization/" + Game.Language + "/strings.xml");
			}
			catch
			{
				TextAsset xmlTextAsset = (TextAsset)Resources.Load("Localization/" + Game.Language + "/strings");
				document.LoadXml(xmlTextAsset.text);
			}

			rowNodeList = document.GetElementsByTagName("Row");
			for (int i = 0; i < rowNodeList.Count; i++)
			{
				string key = rowNodeList[i].FirstChild.FirstChild.InnerText;
				if (!Text.ContainsKey(key) && key.Length >= 1)
				{
					Text.Add(key, rowNodeList[i].LastChild.FirstChild.InnerText);
				}
			}

			SetWindowText(FindWindow(null, Application.productName), GetText("windowname_pc"));
		}

		public static string GetText(string key)
		{
			if (Text.ContainsKey(key))
			{
				return Text[key];
			}
			else
			{
				return key;
			}
		}

		public static string GetRegexText(string key, string symbol, string replace)
		{
			string text = GetText(key);
			// The symbol becomes a regex with an optional trailing dot, e.g. symbol "X" matches
			// both "X." and "X"; regex characters in symbol are not escaped.
			return Regex.Replace(text, "(" + symbol + @"\.?)", replace);
		}
	}
}
