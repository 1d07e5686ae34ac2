/*
 * Covers three things: switching language from the menu, picking the first language from the LANG
 * variable, and the Lang tools that edit and save the translation packs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LanguageTests : GameTest {

	[Fact]
	public void ChangingTheLanguageTranslatesTheTextsAndIsKept () {
		// One click on btn_language is expected to print the English title first and then the
		// Russian one, and to switch the score text to the font named cyrillic.
		string output = Play("click btn_no", "click btn_language");

		Assert.Contains("title: Paint the copy", output);
		Assert.Contains("title: Раскрась копию", output);
		Assert.Contains("btn_language_text: Язык: русский", output);
		TextMesh score = GameObject.Find("score").GetComponent<TextMesh>();
		Assert.Equal("0", score.text);
		Assert.Equal("cyrillic", score.font.name);

		// A second run without the click shows only the Russian title, so the choice must have
		// been saved.
		output = Play("click btn_no");
		Assert.Contains("title: Раскрась копию", output);
		Assert.DoesNotContain("Paint the copy", output);
	}

	[Theory]
	[InlineData("ru_RU.UTF-8", "RU")]
	[InlineData("en_US.UTF-8", "EN")]
	public void TheFirstLanguageFollowsTheSystem (string system, string expected) {
		// Application.systemLanguage reads LANG on each call, so the variable is restored
		// afterwards and later tests keep the host's language.
		string before = Environment.GetEnvironmentVariable("LANG");
		Environment.SetEnvironmentVariable("LANG", system);
		try {
			Play();
			Assert.Equal(expected, SaveManager.Instance.GetCurrentLang());
			Assert.Equal(expected, Lang.ins.currentLang.ToString());
		} finally {
			Environment.SetEnvironmentVariable("LANG", before);
		}
	}

	[Fact]
	public void EditedPacksAreSavedLoadedBackAndCompared () {
		// These relative paths point into the copied Assets folder. The finally block rewrites
		// both packs so that later tests read them unchanged.
		string en = "Assets/Resources/Translations/Language_EN.xml", ru = "Assets/Resources/Translations/Language_RU.xml";
		string enText = File.ReadAllText(en), ruText = File.ReadAllText(ru);
		try {
			Play();
			Lang lang = Lang.ins;
			int count = lang.container.all.Count;
			lang.AddElementToBase();
			lang.container.all[count].key = "aaa_new";
			lang.container.all[count].value = "New";
			// The new element is appended at index count. MoveElement moves it up to count - 1,
			// and with true moves it back down. Removing element 0 then restores the original
			// count.
			lang.MoveElement(count);
			Assert.Equal("aaa_new", lang.container.all[count - 1].key);
			lang.MoveElement(count - 1, true);
			Assert.Equal("aaa_new", lang.container.all[count].key);
			lang.RemoveElement(0);
			lang.SortByName();
			lang.Serialize();
			lang.Deserialize();

			Assert.Equal(count, lang.container.all.Count);
			Assert.Equal("aaa_new", lang.container.all[0].key);
			Assert.Null(lang.container.all.Find(t => t.key == "Apple"));

			// CompareAll is expected to add the new key to the Russian pack, while the Russian
			// text for Apple stays there.
			lang.CompareAll();
			Assert.Contains("<TextData key=\"aaa_new\">", File.ReadAllText(ru));
			Assert.Contains("<value>Яблоко</value>", File.ReadAllText(ru));
		} finally {
			File.WriteAllText(en, enText);
			File.WriteAllText(ru, ruText);
		}
	}
}
