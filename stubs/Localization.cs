// Stand-in for the host game's localization: the current language, and localized strings that
// keep the ID and the text that they were given.
using System.Globalization;

namespace Mafi.Localization
{
    public sealed class LangInfo
    {
        public string CultureInfoId { get; }

        internal LangInfo(string cultureInfoId)
        {
            CultureInfoId = cultureInfoId;
        }
    }

    public static class LocalizationManager
    {
        /// <summary>
        /// The process's UI culture, which follows LANG: the invariant culture gives "".
        /// </summary>
        public static LangInfo CurrentLangInfo => new LangInfo(CultureInfo.CurrentUICulture.Name);

        public static LocStr GetLocalizedString0Arg(string id, string enUs, string comment, bool isShared, bool isObsolete) => new LocStr(id, enUs);

        public static LocStr1 GetLocalizedString1Arg(string id, string enUs, string comment, bool isShared, bool isObsolete) => new LocStr1(id, enUs);

        public static LocStr1Plural GetLocalizedString1Arg(string id, string enUs, string plural, string comment) => new LocStr1Plural(id, enUs);

        public static LocStr2 GetLocalizedString2Arg(string id, string enUs, string comment) => new LocStr2(id, enUs);

        public static LocStr3 GetLocalizedString3Arg(string id, string enUs, string comment) => new LocStr3(id, enUs);

        public static LocStr4 GetLocalizedString4Arg(string id, string enUs, string comment) => new LocStr4(id, enUs);
    }

    public class LocStr
    {
        public string Id { get; }
        public string Text { get; }

        internal LocStr(string id, string text)
        {
            Id = id;
            Text = text;
        }
    }

    public sealed class LocStr1 : LocStr
    {
        internal LocStr1(string id, string text) : base(id, text)
        {
        }
    }

    public sealed class LocStr1Plural : LocStr
    {
        internal LocStr1Plural(string id, string text) : base(id, text)
        {
        }
    }

    public sealed class LocStr2 : LocStr
    {
        internal LocStr2(string id, string text) : base(id, text)
        {
        }
    }

    public sealed class LocStr3 : LocStr
    {
        internal LocStr3(string id, string text) : base(id, text)
        {
        }
    }

    public sealed class LocStr4 : LocStr
    {
        internal LocStr4(string id, string text) : base(id, text)
        {
        }
    }

    public sealed class LocStrFormatted
    {
        public string Value { get; }

        public LocStrFormatted(string value)
        {
            Value = value;
        }
    }
}
