/*
 * Loads one JSON file of English-to-translated string pairs for the current game language and
 * serves lookups keyed by the English text, falling back to that text when no entry exists.
 * Initialize must run before lookups return translations; until then, and after a failed load,
 * every call returns its English input. The nested LocCompat helpers hand these translations to
 * the game's LocalizationManager as the text registered under a given ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Mafi;
using Mafi.Localization;

namespace CustomCrusher
{
    internal static class ModTranslation
    {
        private static readonly Dictionary<string, string> s_translations = new Dictionary<string, string>();
        private static bool s_initialized = false;

        public static void Initialize(string modRootPath)
        {
            if (s_initialized) return;
            // The flag is set before loading, so a second call does nothing even if the first one
            // failed.
            s_initialized = true;

            try
            {
                string langId = LocalizationManager.CurrentLangInfo.CultureInfoId;
                // Uses the first two characters of the culture ID: de-DE gives de and then
                // translations/de.json. A shorter ID falls back to en.
                string langCode = langId.Length >= 2 ? langId.Substring(0, 2) : "en";

                string translationsDir = Path.Combine(
                    modRootPath, "translations");

                string jsonPath = Path.Combine(
                    translationsDir, langCode + ".json");
                // A missing language file falls back to en.json; if that is also absent, only a
                // warning is logged and the dictionary stays empty.
                if (!File.Exists(jsonPath))
                {
                    jsonPath = Path.Combine(
                        translationsDir, "en.json");
                }

                if (File.Exists(jsonPath))
                {
                    // Clearing before the merge leaves the dictionary holding only this file's
                    // entries.
                    s_translations.Clear();
                    var entries = ParseJson(File.ReadAllText(jsonPath));
                    s_translations.AddRange(entries);
                }
                else
                {
                    Log.Warning(
                        "[CustomCrusher] Translation file not found: "
                        + jsonPath);
                }
            }
            catch (Exception ex)
            {
                Log.Warning(
                    "[CustomCrusher] Failed to load translations: "
                    + ex.Message);
            }
        }

        public static string Get(string englishText)
        {
            // Lookup is by exact, case-sensitive English text; a missing key returns the input
            // unchanged.
            return s_translations.TryGetValue(englishText, out var t)
                ? t : englishText;
        }

        public static string GetFmt(string template, params object[] args)
        {
            string translated = Get(template);
            // A translation whose placeholders do not fit args, such as {2} with two arguments,
            // throws FormatException and is replaced by formatting the English template. An
            // exception from that second Format is not caught.
            try { return string.Format(translated, args); }
            catch { return string.Format(template, args); }
        }

        public static LocStrFormatted Loc(string text)
        {
            return new LocStrFormatted(Get(text));
        }

        public static LocStrFormatted LocFmt(
            string template, params object[] args)
        {
            return new LocStrFormatted(GetFmt(template, args));
        }

        public static string Tr(string key) => Get(key);

        private static Dictionary<string, string> ParseJson(
            string json)
        {
            var result = new Dictionary<string, string>();
            // Matches every quoted key followed by a colon and a quoted value anywhere in the
            // text, ignoring nesting. Pairs with non-string values are skipped, and an escaped
            // quote inside a string does not end the match.
            var matches = Regex.Matches(json,
                "\"((?:[^\"\\\\]|\\\\.)*)\"\\s*:\\s*\"((?:[^\"\\\\]|\\\\.)*)\"");
            foreach (Match m in matches)
            {
                string key = Unescape(m.Groups[1].Value);
                string val = Unescape(m.Groups[2].Value);
                // A key repeated in the file keeps its last value.
                result[key] = val;
            }
            return result;
        }

        private static string Unescape(string s)
        {
            return Regex.Unescape(s);
        }

        private static void AddRange(
            this Dictionary<string, string> dict,
            Dictionary<string, string> other)
        {
            // Overwrites existing keys rather than throwing as Dictionary.Add would.
            foreach (var kv in other)
                dict[kv.Key] = kv.Value;
        }

        /// <summary>
        /// Builds localized strings through LocalizationManager,
        /// using the mod's translation of the English text.
        /// </summary>
        public static class LocCompat
        {
            /// <summary>
            /// Suffixes for prototype-owned string IDs (name and description).
            /// </summary>
            public const string NAME_SUFFIX = "__name";
            public const string DESC_SUFFIX = "__desc";

            public static LocStr Str(
                string id, string enUs, string comment = "")
            {
                // The mod translation of enUs is looked up first, so LocalizationManager receives
                // the translated text as the string for id.
                string translated = ModTranslation.Get(enUs);
                return LocalizationManager.GetLocalizedString0Arg(
                    id, translated, comment, false, false);
            }

            public static LocStr1 Str1(
                string id, string enUs, string comment = "")
            {
                string translated = ModTranslation.Get(enUs);
                return LocalizationManager.GetLocalizedString1Arg(
                    id, translated, comment, false, false);
            }

            /// <summary>
            /// Str2 to Str4 call overloads without the two boolean arguments that Str and Str1
            /// pass.
            /// </summary>
            public static LocStr2 Str2(
                string id, string enUs, string comment = "")
            {
                string translated = ModTranslation.Get(enUs);
                return LocalizationManager.GetLocalizedString2Arg(
                    id, translated, comment);
            }

            public static LocStr3 Str3(
                string id, string enUs, string comment = "")
            {
                string translated = ModTranslation.Get(enUs);
                return LocalizationManager.GetLocalizedString3Arg(
                    id, translated, comment);
            }

            public static LocStr4 Str4(
                string id, string enUs, string comment = "")
            {
                string translated = ModTranslation.Get(enUs);
                return LocalizationManager.GetLocalizedString4Arg(
                    id, translated, comment);
            }

            public static LocStr1Plural Str1Plural(
                string id, string enUs, string plural,
                string comment = "")
            {
                // Only the singular enUs is translated; plural reaches LocalizationManager
                // unchanged.
                string translated = ModTranslation.Get(enUs);
                return LocalizationManager.GetLocalizedString1Arg(
                    id, translated, plural, comment);
            }
        }
    }
}
