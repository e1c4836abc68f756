/*
 * Gives LM-63-1995 the 1991 reserved keywords plus three of its own, and takes its tilt statuses,
 * length limits and writers from LM631991, which hands them on to LM631986.
 */
using System.Linq;

namespace IESNA.Editions
{
    /// <summary>
    /// Writers for LM-63-1995. Its lines are limited as in 1991, so it writes through LM631991.
    /// </summary>
    public static class LM631995
    {
        /// <summary>
        /// Concat keeps the 1991 keywords first, and ToArray copies the result into a new array.
        /// </summary>
        public static readonly string[] ReservedKeywords = LM631991.ReservedKeywords.Concat(new string[]
        {
                "LAMPPOSITION",
                "SEARCH",
                "OTHER",
        }).ToArray();

        public static readonly TiltStatus[] TiltStatus = LM631991.TiltStatus;

        public static readonly int KeywordLength = LM631991.KeywordLength;
        public static readonly int LineLength = LM631991.LineLength;

        public static string SaveKeyword(string value) => LM631991.SaveKeyword(value);

        public static string SaveTilt(Tilt tilt) => LM631991.SaveTilt(tilt);

        public static string SaveDataHeader(DataHeader dataHeader) => LM631991.SaveDataHeader(dataHeader);

        public static string SaveCandelaData(CandelaData candelaData) => LM631991.SaveCandelaData(candelaData);
    }
}
