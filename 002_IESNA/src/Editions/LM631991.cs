/*
 * Gives LM-63-1991 its own list of reserved keywords and passes everything else (the tilt
 * statuses, both length limits and all four writers) straight to LM631986, so a change to the 1986
 * writers changes 1991 output as well.
 */
namespace IESNA.Editions
{
    /// <summary>
    /// Writers for LM-63-1991. Its lines are limited as in 1986, so it writes through LM631986.
    /// </summary>
    public static class LM631991
    {
        /// <summary>
        /// LM631995 appends its keywords to this array, so a keyword added here is reserved in 1995
        /// as well.
        /// </summary>
        public static readonly string[] ReservedKeywords = new string[]
        {
                "TEST",
                "DATE",
                "MANUFAC",
                "LUMCAT",
                "LUMINAIRE",
                "LAMPCAT",
                "LAMP",
                "BALLAST",
                "BALLASTCAT",
                "MAINTCAT",
                "DISTRIBUTION",
                "FLASHAREA",
                "COLORCONSTANT",
                "MORE",
        };

        public static readonly TiltStatus[] TiltStatus = LM631986.TiltStatus;

        public static readonly int KeywordLength = LM631986.KeywordLength;
        public static readonly int LineLength = LM631986.LineLength;

        public static string SaveKeyword(string value) => LM631986.SaveKeyword(value);

        public static string SaveTilt(Tilt tilt) => LM631986.SaveTilt(tilt);

        public static string SaveDataHeader(DataHeader dataHeader) => LM631986.SaveDataHeader(dataHeader);

        public static string SaveCandelaData(CandelaData candelaData) => LM631986.SaveCandelaData(candelaData);
    }
}
