using System.Linq;

namespace IESNA.Editions
{
    /// <summary>
    /// Writers for LM-63-2019. Its lines are limited as in 2002, so it writes through LM632002;
    /// it adds the FILEGENINFO keyword and no longer allows a tilt file.
    /// </summary>
    public static class LM632019
    {
        public static readonly string[] ReservedKeywords = LM632002.ReservedKeywords.Append("FILEGENINFO").ToArray();

        public static readonly TiltStatus[] TiltStatus = new TiltStatus[]
        {
            IESNA.TiltStatus.NONE,
            IESNA.TiltStatus.INCLUDE,
        };

        public static readonly int KeywordLength = LM632002.KeywordLength;
        public static readonly int LineLength = LM632002.LineLength;

        public static string SaveKeyword(string value) => LM632002.SaveKeyword(value);

        public static string SaveTilt(Tilt tilt) => LM632002.SaveTilt(tilt);

        public static string SaveDataHeader(DataHeader dataHeader) => LM632002.SaveDataHeader(dataHeader);

        public static string SaveCandelaData(CandelaData candelaData) => LM632002.SaveCandelaData(candelaData);
    }
}
