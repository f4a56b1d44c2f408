/*
 * Checks that the first scene shows a loading tip taken from the English strings file, including
 * when the system language is German.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		static string[] EnglishTips()
		{
			XDocument doc = XDocument.Load(Path.Combine(Resources.Root, "Languages/EN/strings.xml"));
			// Collects the values of string elements whose name starts with tip_, upper-cased to
			// match the text shown in tipsText.
			return doc.Descendants("string").Where(e => ((string)e.Attribute("name")).StartsWith("tip_")).Select(e => e.Value.ToUpper()).ToArray();
		}

		[Fact]
		public void FirstSceneShowsATipFromTheStringsFile()
		{
			TestGame.Start();
			Text tips = GameObject.Find("tipsText").GetComponent<Text>();
			Assert.Contains(tips.text, EnglishTips());
		}

		[Fact]
		public void LanguageWithoutATableFallsBackToEnglish()
		{
			// Application.systemLanguage is static, so the finally block restores English for the
			// tests that follow.
			Application.systemLanguage = SystemLanguage.German;
			try
			{
				TestGame.Start();
				Assert.Equal("DE", Language.activeLanguage);
				Assert.Contains(GameObject.Find("tipsText").GetComponent<Text>().text, EnglishTips());
			}
			finally { Application.systemLanguage = SystemLanguage.English; }
		}
	}
}
