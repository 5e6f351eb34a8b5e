/*
 * Tests check how the mod's translation layer chooses text. It picks a file by the locale's
 * two-letter code, falls back to English, or shows the raw key when no files exist. The translated
 * text then reaches GetFmt and the LocStr values. The first two tests build a throwaway mod folder
 * and run an example under a given locale. The last two call Initialize on the shared test
 * directory first.
 */
using Mafi.Localization;
using Xunit;
using static CustomCrusher.ModTranslation;

namespace CustomCrusher.Tests;

public class TranslationTests
{
    /// <summary>
    /// de_AT uses de.json through its "de" prefix; fr_FR finds no fr.json here, so it gets the
    /// English name.
    /// </summary>
    [Theory]
    [InlineData("de_AT.UTF-8", "Name: Großer Brecher\n")]
    [InlineData("fr_FR.UTF-8", "Name: Large Crusher\n")]
    public void TheLanguagesTwoLetterCodePicksItsFileElseEnglish(string lang, string expected)
    {
        string modDirectory = TestMod.CreateDirectory(
            ("translations/en.json", """{ "大型粉碎机": "Large Crusher" }"""),
            ("translations/de.json", """{ "大型粉碎机": "Großer Brecher" }"""));

        Assert.Contains(expected, TestMod.RunExample(lang, modDirectory));
    }

    [Fact]
    public void AnEmptyModFolderLogsWarningsNamesTheMachineByItsKeyAndServesNoIcon()
    {
        string modDirectory = TestMod.CreateDirectory();

        string output = TestMod.RunExample("en_US.UTF-8", modDirectory);

        // With no files, each missing file or folder logs a warning, the name falls back to its
        // key and the icon reports not found.
        Assert.Contains("Warning: [CustomCrusher] Translation file not found: ", output);
        Assert.Contains("Name: 大型粉碎机\n", output);
        Assert.Contains("Warning: [CustomCrusher] Assets folder not found at ", output);
        Assert.Contains("Icon sprite: not found\n", output);
    }

    [Fact]
    public void GetFmtFallsBackToTheEnglishTemplateWhenTheTranslationDoesNotFit()
    {
        Initialize(TestMod.Directory);

        Assert.Equal("3 t Rock", GetFmt("{0} t of {1}", 3, "Rock"));
        Assert.Equal("Rock crushed", GetFmt("{0} crushed", "Rock"));
    }

    [Fact]
    public void LocCompatHandsTheTranslatedTextToTheLocalizationManager()
    {
        Initialize(TestMod.Directory);

        LocStr[] strings =
        [
            LocCompat.Str("id", "大型粉碎机"),
            LocCompat.Str1("id", "大型粉碎机"),
            LocCompat.Str2("id", "大型粉碎机"),
            LocCompat.Str3("id", "大型粉碎机"),
            LocCompat.Str4("id", "大型粉碎机"),
            LocCompat.Str1Plural("id", "大型粉碎机", "plural"),
        ];
        // All six helpers, single, numbered and plural alike, must keep the id and replace the key
        // with its English text.
        Assert.All(strings, s => Assert.Equal(("id", "Large Crusher"), (s.Id, s.Text)));
    }
}
