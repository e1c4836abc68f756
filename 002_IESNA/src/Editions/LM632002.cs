namespace IESNA.Editions
{
    /// <summary>
    /// Writers for LM-63-2002: the 1986 layout with lines of up to 256 characters. As in 1986,
    /// the platform newline is subtracted from the lengths below.
    /// </summary>
    public static class LM632002
    {
        public static readonly string[] ReservedKeywords = LM631986.ReservedKeywords;

        public static readonly TiltStatus[] TiltStatus = LM631986.TiltStatus;

        public static readonly int KeywordLength = 258; //256+2
        public static readonly int LineLength = 258; //256+2

        public static string SaveKeyword(string value) => LM631986.SaveKeyword(value, KeywordLength);

        public static string SaveTilt(Tilt tilt) => LM631986.SaveTilt(tilt, LineLength);

        public static string SaveDataHeader(DataHeader dataHeader) => LM631986.SaveDataHeader(dataHeader, LineLength);

        public static string SaveCandelaData(CandelaData candelaData) => LM631986.SaveCandelaData(candelaData, LineLength);
    }
}
