/*
 * Turns tilt, data-header and candela objects into the fixed-width text lines of this edition's
 * layout, and lists the keyword names and tilt statuses the edition offers. Each writer builds a
 * list of lines. LM63.AppendText adds a value to the last line after a space, or starts a new line
 * when the value would not fit. The list is then joined with a newline after each entry. Limits
 * count the line break, so the text of a line may use the limit minus Environment.NewLine.Length.
 */
using IESNA.Exceptions;
using IESNA.Helper;
using System;
using System.Globalization;
using System.Collections.Generic;

namespace IESNA.Editions
{
    public static class LM631986
    {
        /// <summary>
        /// Twenty keyword names for this edition. There is one such array per edition, and LM63's
        /// constructor assigns the LM632019 array to Keywords.ReservedKeywords in the same way.
        /// </summary>
        public static readonly string[] ReservedKeywords = new string[]
        {
                "TEST",
                "TESTLAB",
                "ISSUEDATE",
                "MANUFAC",
                "LUMCAT",
                "LUMINAIRE",
                "LAMPCAT",
                "LAMP",
                "TESTDATE",
                "NEARFIELD",
                "BALLAST",
                "BALLASTCAT",
                "MAINTCAT",
                "DISTRIBUTION",
                "FLASHAREA",
                "COLORCONSTANT",
                "LAMPPOSITION",
                "SEARCH",
                "MORE",
                "OTHER",
        };

        /// <summary>
        /// All three tilt statuses are offered here, and Tilt.EditionChanged assigns this array to
        /// Tilt.TiltStatuses when LM631986 is selected. The field is itself named TiltStatus, so
        /// the enum values are reached as IESNA.TiltStatus.X.
        /// </summary>
        public static readonly TiltStatus[] TiltStatus = new TiltStatus[]
        {
            IESNA.TiltStatus.NONE,
            IESNA.TiltStatus.INCLUDE,
            IESNA.TiltStatus.FILE,
        };

        /// <summary>
        /// This limit includes the line break. The writers subtract Environment.NewLine.Length, so
        /// 82 leaves 80 characters of text with CRLF and 81 with a one-character LF.
        /// </summary>
        public static readonly int KeywordLength = 82; //80+2
        /// <summary>
        /// Same rule for data lines: 132 leaves 130 characters of text with CRLF.
        /// </summary>
        public static readonly int LineLength = 132; //130+2

        /// <summary>
        /// These overloads fix this edition's limits. Tilt.SaveInclude calls SaveTilt(tilt) when
        /// the edition is LM631986.
        /// </summary>
        public static string SaveKeyword(string value) => SaveKeyword(value, KeywordLength);

        public static string SaveTilt(Tilt tilt) => SaveTilt(tilt, LineLength);

        public static string SaveDataHeader(DataHeader dataHeader) => SaveDataHeader(dataHeader, LineLength);

        public static string SaveCandelaData(CandelaData candelaData) => SaveCandelaData(candelaData, LineLength);

        /// <summary>
        /// The writers below take the limits as arguments, so an edition with other line lengths
        /// writes this layout too.
        /// </summary>
        internal static string SaveKeyword(string value, int keywordLength)
        {
            // A keyword line longer than the text limit is cut, not wrapped. With 82 and CRLF, a
            // 95-character value keeps its first 80 characters.
            return LM63.CutString(keywordLength - Environment.NewLine.Length, value) + Environment.NewLine;
        }

        internal static string SaveTilt(Tilt tilt, int lineLength)
        {
            // The geometry and the angle count each take a whole line of their own, cut at the
            // limit.
            string value = "";
            value += LM63.CutString(lineLength - Environment.NewLine.Length, tilt.LampToLuminaireGeometry.ToString()) + Environment.NewLine;
            value += LM63.CutString(lineLength - Environment.NewLine.Length, tilt.NumberOfTiltAngles.ToString()) + Environment.NewLine;
            List<string> listString = new List<string>();
            // AppendText works on the last entry, so the list needs an empty line to start from.
            // The first value goes in with no delimiter, so no line begins with a space.
            listString.Add("");
            for (int n = 0; n < tilt.NumberOfTiltAngles; n++)
            {
                if (n == 0)
                {
                    // AppendText appends only while the room left is strictly greater than the
                    // value's length. With 130 usable characters, a line of 125 and a 4-character
                    // value, 130 - (1 + 125) = 4 is not greater than 4, so the value starts a new
                    // line.
                    LM63.AppendText(lineLength - Environment.NewLine.Length, listString, "", tilt.GetAngle(n).ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, tilt.GetAngle(n).ToString(CultureInfo.InvariantCulture));
                }
            }
            // Factors start on a fresh line, in the same order as the angles, so OpenInclude can
            // pair them by position when reading back.
            listString.Add("");
            for (int n = 0; n < tilt.NumberOfTiltAngles; n++)
            {
                if (n == 0)
                {
                    LM63.AppendText(lineLength - Environment.NewLine.Length, listString, "", tilt.GetFactor(n).ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, tilt.GetFactor(n).ToString(CultureInfo.InvariantCulture));
                }
            }
            // With zero tilt angles, the two starting entries stay empty and are written as blank
            // lines.
            for (int i = 0; i < listString.Count; i++)
            {
                value += listString[i] + Environment.NewLine;
            }
            return value;
        }

        internal static string SaveDataHeader(DataHeader dataHeader, int lineLength)
        {
            List<string> listString = new List<string>();
            listString.Add("");
            // The first header line holds lamps, lumens per lamp, multiplier, vertical and
            // horizontal angle counts, photometric type, units, width, length and height. It wraps
            // where a value does not fit.
            LM63.AppendText(lineLength - Environment.NewLine.Length, listString, "", dataHeader.NumberOfLamps.ToString());
            LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, dataHeader.LumensPerLamp.ToString(CultureInfo.InvariantCulture));
            LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, dataHeader.Multiplier.ToString(CultureInfo.InvariantCulture));
            LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, dataHeader.NumberOfVerticalAngles.ToString());
            LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, dataHeader.NumberOfHorizontalAngles.ToString());
            // The photometric type is written as a code: C is 1, B is 2, A is 3.
            switch (dataHeader.PhotometricType)
            {
                case PhotometricType.C: LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, 1.ToString()); break;
                case PhotometricType.B: LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, 2.ToString()); break;
                case PhotometricType.A: LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, 3.ToString()); break;
            }
            // Units are written as a code: FEET is 1, METER is 2.
            switch (dataHeader.UnitType)
            {
                case UnitType.FEET: LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, 1.ToString()); break;
                case UnitType.METER: LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, 2.ToString()); break;
            }
            // Numbers are written with a point as the decimal mark, whatever the machine's culture.
            LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, dataHeader.Width.ToString(CultureInfo.InvariantCulture));
            LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, dataHeader.Length.ToString(CultureInfo.InvariantCulture));
            LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, dataHeader.Height.ToString(CultureInfo.InvariantCulture));
            // Ballast factor, the future-use field and input watts begin a second line.
            listString.Add("");
            LM63.AppendText(lineLength - Environment.NewLine.Length, listString, "", dataHeader.BallastFactor.ToString(CultureInfo.InvariantCulture));
            LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, dataHeader.FutureUse.ToString(CultureInfo.InvariantCulture));
            LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, dataHeader.InputWatts.ToString(CultureInfo.InvariantCulture));
            string value = "";
            for (int i = 0; i < listString.Count; i++)
            {
                value += listString[i] + Environment.NewLine;
            }
            return value;
        }

        internal static string SaveCandelaData(CandelaData candelaData, int lineLength)
        {
            List<string> listString = new List<string>();
            // Vertical angles, then horizontal angles, each begin on a fresh line and wrap at the
            // limit.
            listString.Add("");
            for (int n = 0; n < candelaData.NumberOfVerticalAngles; n++)
            {
                if (n == 0) { LM63.AppendText(lineLength - Environment.NewLine.Length, listString, "", candelaData.GetVerticalAngle(n).ToString(CultureInfo.InvariantCulture)); }
                else { LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, candelaData.GetVerticalAngle(n).ToString(CultureInfo.InvariantCulture)); }
            }
            listString.Add("");
            for (int n = 0; n < candelaData.NumberOfHorizontalAngles; n++)
            {
                if (n == 0) { LM63.AppendText(lineLength - Environment.NewLine.Length, listString, "", candelaData.GetHorizontalAngle(n).ToString(CultureInfo.InvariantCulture)); }
                else { LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, candelaData.GetHorizontalAngle(n).ToString(CultureInfo.InvariantCulture)); }
            }
            listString.Add("");
            // Writes one block per horizontal angle, holding the candela for each vertical angle.
            // candelaData[n, m] is horizontal index n and vertical index m, the same order
            // LM63.Candela reads with.
            for (int n = 0; n < candelaData.NumberOfHorizontalAngles; n++)
            {
                for (int m = 0; m < candelaData.NumberOfVerticalAngles; m++)
                {
                    if (m == 0) { LM63.AppendText(lineLength - Environment.NewLine.Length, listString, "", candelaData[n, m].ToString(CultureInfo.InvariantCulture)); }
                    else { LM63.AppendText(lineLength - Environment.NewLine.Length, listString, LM63.Delimiter, candelaData[n, m].ToString(CultureInfo.InvariantCulture)); }
                }
                // Each later block starts on a fresh line. No empty entry follows the last block,
                // so the output does not end with a blank line.
                if (n != candelaData.NumberOfHorizontalAngles - 1)
                {
                    listString.Add("");
                }
            }
            string value = "";
            for (int i = 0; i < listString.Count; i++)
            {
                value += listString[i] + Environment.NewLine;
            }
            return value;
        }
    }
}
