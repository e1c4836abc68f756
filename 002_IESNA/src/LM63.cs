using IESNA.Exceptions;
using IESNA.Helper;
using IESNA.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;

namespace IESNA
{
    /// <summary>
    /// Holds one photometric file as five sections. Open reads them and Save writes them in the
    /// same order: edition, keywords, tilt, data header, candela data.
    /// </summary>
    public class LM63 : BindableBase, ILM63
    {
        private EditionSection _editionSection;
        private Keywords _keywords;
        private Tilt _tilt;
        private DataHeader _dataHeader;
        private CandelaData _candelaData;

        public EditionSection EditionSection { get => _editionSection; set => SetProperty(ref _editionSection, value); }

        public Keywords Keywords { get => _keywords; set => SetProperty(ref _keywords, value); }

        public Tilt Tilt { get => _tilt; set => SetProperty(ref _tilt, value); }

        public DataHeader DataHeader { get => _dataHeader; set => SetProperty(ref _dataHeader, value); }

        public CandelaData CandelaData { get => _candelaData; set => SetProperty(ref _candelaData, value); }

        public LM63()
        {
            EditionSection = new();
            Keywords = new();
            Tilt = new();
            DataHeader = new();
            CandelaData = new();
            // The handlers are attached before the edition is set, so any change the setter
            // announces already reaches Keywords and Tilt.
            EditionSection.EditionChanged += Keywords.EditionChanged;
            EditionSection.EditionChanged += Tilt.EditionChanged;
            EditionSection.SelectedEdition = Edition.LM632019;
            // Assigned directly as well, so both lists hold the 2019 values even when the edition
            // assignment raises no event.
            Keywords.ReservedKeywords = Editions.LM632019.ReservedKeywords;
            Tilt.TiltStatuses = Editions.LM632019.TiltStatus;
        }

        /// <summary>
        /// Checks the vertical angle of photometric data, based on IESNA recommendations. 
        /// </summary>
        public bool CheckVerticalAngle()
        {
            // Only the first and last vertical angles are checked. Type C must run from 0 or 90 up
            // to 90 or 180, and types A and B from -90 or 0 up to 90.
            if (DataHeader.PhotometricType == PhotometricType.C) // Type C photometry
            {
                if (CandelaData.GetVerticalAngle(0) != 0 && CandelaData.GetVerticalAngle(0) != 90)
                {
                    return false;
                }
                else
                {
                    if (CandelaData.GetVerticalAngle(CandelaData.NumberOfVerticalAngles - 1) != 90 && CandelaData.GetVerticalAngle(CandelaData.NumberOfVerticalAngles - 1) != 180)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            else // Type A and B photometric
            {
                if (CandelaData.GetVerticalAngle(0) != -90 && CandelaData.GetVerticalAngle(0) != 0)
                {
                    return false;
                }
                else
                {
                    if (CandelaData.GetVerticalAngle(CandelaData.NumberOfVerticalAngles - 1) != 90)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the horizontal angle of photometric data, based on IESNA recommendations. 
        /// </summary>
        public bool CheckHorizontalAngle()
        {
            // Type C needs the first horizontal angle at 0 and the last at 0, 90, 180 or 360, the
            // same maxima Candela folds into.
            if (DataHeader.PhotometricType == PhotometricType.C) // Type C photometry
            {
                if (CandelaData.GetHorizontalAngle(0) != 0)
                {
                    return false;
                }
                else
                {
                    if (CandelaData.GetHorizontalAngle(CandelaData.NumberOfHorizontalAngles - 1) != 0 && CandelaData.GetHorizontalAngle(CandelaData.NumberOfHorizontalAngles - 1) != 90 && CandelaData.GetHorizontalAngle(CandelaData.NumberOfHorizontalAngles - 1) != 180 && CandelaData.GetHorizontalAngle(CandelaData.NumberOfHorizontalAngles - 1) != 360)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            else // Type A and B Photometric
            {
                // Types A and B run from -90 or 0 up to 90, as their vertical angles do.
                if (CandelaData.GetHorizontalAngle(0) != -90 && CandelaData.GetHorizontalAngle(0) != 0)
                {
                    return false;
                }
                else
                {
                    return CandelaData.GetHorizontalAngle(CandelaData.NumberOfHorizontalAngles - 1) == 90;
                }
            }
        }

        /// <summary>
        /// Return the candela of the requested angles. All the angles should be normalized.
        /// </summary>
        public double Candela(double horizontalAngle, double verticalAngle, double tiltAngle)
        {
            // For type C, a negative vertical angle is mirrored to positive and the horizontal
            // angle is turned by 180. For example, vertical -30 at horizontal 10 reads vertical 30
            // at horizontal 190. Types A and B read the requested plane and angle; where their
            // table starts at 0 (a symmetric distribution) a negative angle reads its mirror.
            double shift = 0;
            double X = 0;
            double Y = verticalAngle;
            if (DataHeader.PhotometricType == PhotometricType.C)
            {
                if (Y < 0)
                {
                    Y *= -1;
                    shift = 180;
                }

                if (CandelaData.MaxVerticalAngle == 0)
                {
                    Y = 0;
                }
                else if (CandelaData.MaxVerticalAngle == 90)
                {
                    // Kept apart because Mod(90, 90) is 0, which would map the table's last angle
                    // onto its first.
                    if (Y == 90)
                    {
                        Y = 90;
                    }
                    else
                    {
                        // Folds Y into 0 to 90 by quadrant. For example, Y = 120 gives N = 1 and
                        // Mod(-30, 90) = 60.
                        int N = (int)(Y / 90);
                        if (N % 4 == 0) { Y = Mod(Y, 90); }
                        else if (N % 4 == 1) { Y = Mod(90 - Y, 90); }
                        else if (N % 4 == 2) { Y = Mod(180 + Y, 90); }
                        else { Y = Mod(Y, 90); }
                    }
                }
                else if (CandelaData.MaxVerticalAngle == 180)
                {
                    // Same reason: Mod(180, 180) is 0.
                    if (Y == 180)
                    {
                        Y = 180;
                    }
                    else
                    {
                        Y = Mod(Y, 180);
                    }
                }
                else { throw new NotImplementedException(); }

                if (CandelaData.MaxHorizontalAngle == 0)
                {
                    X = 0;
                }
                else if (CandelaData.MaxHorizontalAngle == 90)
                {
                    // Odd quadrants, the shift taken in, are mirrored: 100 reads 80 and 270 reads
                    // 90. A negative angle counts from below 0, so -30 is in quadrant -1 and reads 30.
                    if ((int)Math.Floor((horizontalAngle + shift) / 90) % 2 == 0) { X = Mod(horizontalAngle + shift, 90); }
                    else { X = 90 - Mod(horizontalAngle + shift, 90); }
                }
                else if (CandelaData.MaxHorizontalAngle == 180)
                {
                    // Odd half-turns, the shift taken in, are mirrored. A negative angle counts from
                    // below 0, so -30 gives J = -1, Mod(-30, 180) = 150, then X = 30. 200 gives
                    // J = 1 and X = 160.
                    int J = (int)Math.Floor((horizontalAngle + shift) / 180);
                    if (J % 2 == 0) { X = Mod(horizontalAngle + shift, 180); }
                    else { X = Mod(horizontalAngle + shift, 180); X = 180 - X; }
                }
                else if (CandelaData.MaxHorizontalAngle == 360)
                {
                    X = Mod(horizontalAngle + shift, 360);
                }
                else { throw new NotImplementedException(); }
            }
            else
            {
                X = horizontalAngle;
                if (X < 0 && CandelaData.MinHorizontalAngle == 0) { X = -X; }
                if (Y < 0 && CandelaData.MinVerticalAngle == 0) { Y = -Y; }
            }

            // Step lookup with no interpolation. The index is the lower end of the interval
            // holding X, so 37 between 30 and 40 reads the 30 column. An angle equal to the
            // maximum takes the last index, and no matching interval leaves -1.
            int upperXIndex = -1;
            if (CandelaData.MaxHorizontalAngle == 0 && X == 0)
            {
                upperXIndex = 0;
            }
            else if (CandelaData.MaxHorizontalAngle == 90 && X == 90)
            {
                upperXIndex = CandelaData.NumberOfHorizontalAngles - 1;
            }
            else if (CandelaData.MaxHorizontalAngle == 180 && X == 180)
            {
                upperXIndex = CandelaData.NumberOfHorizontalAngles - 1;
            }
            else if (X == 360)
            {
                upperXIndex = CandelaData.NumberOfHorizontalAngles - 1;
            }
            else
            {
                for (int hCounter = 0; hCounter < CandelaData.NumberOfHorizontalAngles - 1; hCounter++)
                {
                    double lHA = CandelaData.GetHorizontalAngle(hCounter);
                    double uHA = CandelaData.GetHorizontalAngle(hCounter + 1);
                    if (lHA <= X && X < uHA)
                    {
                        upperXIndex = hCounter;
                        break;
                    }
                }
            }

            // Same step lookup for the vertical angle. Type C reads 0 from the first column; types
            // A and B may start at -90, so their 0 is looked up.
            int upperYIndex = -1;
            if (Y == 0 && DataHeader.PhotometricType == PhotometricType.C)
            {
                upperYIndex = 0;
            }
            else if (CandelaData.MaxVerticalAngle == Y)
            {
                upperYIndex = CandelaData.NumberOfVerticalAngles - 1;
            }
            else
            {
                for (int vCounter = 0; vCounter < CandelaData.NumberOfVerticalAngles - 1; vCounter++)
                {
                    double lVA = CandelaData.GetVerticalAngle(vCounter);
                    double uVA = CandelaData.GetVerticalAngle(vCounter + 1);
                    if (lVA <= Y && Y < uVA)
                    {
                        upperYIndex = vCounter;
                        break;
                    }
                }
            }

            // The tilt factor is also a step value: the factor of the last interval holding
            // tiltAngle, or the last factor on an exact match with the last angle. A tilt outside
            // the table keeps 1. GetAngle reads rows in insertion order, so the angles must have
            // been added ascending.
            double tiltFactor = 1;
            if (Tilt.SelectedTiltStatus != TiltStatus.NONE)
            {
                for (int tilt = 0; tilt < Tilt.NumberOfTiltAngles-1; tilt++)
                {
                    if(Tilt.GetAngle(tilt) <= tiltAngle && tiltAngle < Tilt.GetAngle(tilt + 1))
                    {
                        tiltFactor = Tilt.GetFactor(tilt);
                    }
                }
                if(tiltAngle == Tilt.GetAngle(Tilt.NumberOfTiltAngles - 1))
                {
                    tiltFactor = Tilt.GetFactor(Tilt.NumberOfTiltAngles - 1);
                }
            }

            // For example, 1200 cd with tilt factor 0.9 and multiplier 1.5 gives 1620. The indexer
            // order is [horizontal, vertical].
            return CandelaData[upperXIndex, upperYIndex] * tiltFactor * DataHeader.Multiplier;
        }

        /// <summary>
        /// Opens an IESNA file. Throws an exception if the file is not IESNA file.
        /// </summary>
        /// <param name="infile">IESNA file path</param>
        public void Open(string infile)
        {
            try
            {
                // All sections share one line list and must be read in this order. Tilt.OpenTilt
                // removes the lines it reads, leaving the data header at the front.
                List<string> lines = Preprocess(File.ReadAllText(infile, Encoding.GetEncoding("UTF-8")));
                EditionSection.OpenEdition(lines);
                Keywords.OpenKeywords(lines);
                Tilt.OpenTilt(lines, infile);
                DataHeader.OpenDataHeader(lines);
                CandelaData.OpenCandelaData(lines, DataHeader.NumberOfVerticalAngles, DataHeader.NumberOfHorizontalAngles);
            }
            catch (Exception ex)
            {
                // Failures are shown to the user and not rethrown, so sections read before the
                // failing one keep their new values.
                _ = MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Saves the IESNA data in an IESNA file. 
        /// </summary>
        /// <param name="outfile">IESNA file path</param>
        /// <param name="tiltPath">TILT file path, if there is a TILT file.</param>
        public void Save(String outfile, String tiltPath)
        {
            try
            {
                // With TILT=FILE, SaveTilt also writes the tilt table to tiltPath during this
                // save. The header's angle counts are taken from the table, which editing changes.
                // The file is written only once every section has given its text, so a section
                // that refuses leaves it as it was.
                DataHeader.NumberOfVerticalAngles = CandelaData.NumberOfVerticalAngles;
                DataHeader.NumberOfHorizontalAngles = CandelaData.NumberOfHorizontalAngles;
                StringBuilder sb = new StringBuilder();
                sb.Append(EditionSection.SaveEdition());
                sb.Append(Keywords.SaveKeywords(EditionSection.SelectedEdition));
                sb.Append(Tilt.SaveTilt(EditionSection.SelectedEdition, tiltPath));
                sb.Append(DataHeader.SaveDataHeader(EditionSection.SelectedEdition));
                sb.Append(CandelaData.SaveCandelaData(EditionSection.SelectedEdition));
                File.WriteAllText(outfile, sb.ToString());
            }
            catch (Exception e)
            {
                _ = MessageBox.Show(e.Message);
            }
        }

        public static List<string> Preprocess(string text)
        {
            // CRLF and LF both break lines, so a file saved on any platform reopens. Empty lines are
            // dropped.
            string[] lines = text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            List<string> linesList = new List<string>();
            foreach (var line in lines)
            {
                linesList.Add(line);
            }
            return linesList;
        }

        /// <summary>
        /// Shared by every edition writer, so changing it changes every saved file.
        /// </summary>
        public static string Delimiter = " ";

        public static string CutString(int lineLength, string value)
        {
            string returnValue = "";
            if (value.Length > lineLength) { returnValue = value.Substring(0, lineLength); }
            else { returnValue = value; }
            return returnValue;
        }

        public static void AppendText(int lineLength, List<string> listString, string delimiter, string value2)
        {
            // A value is appended only while the line stays strictly under lineLength. For
            // example, with lineLength 130, a last line of 125, a delimiter of 1 and a value of 4:
            // 130 - 126 = 4 is not greater than 4, so the value starts a new line. The list must
            // hold at least one line.
            if (lineLength - (delimiter.Length + listString[listString.Count - 1].Length) > value2.Length)
            {
                listString[listString.Count - 1] += delimiter + value2;
            }
            else
            {
                listString.Add(CutString(lineLength, value2));
            }
        }

        /// <summary>
        /// Unlike %, the result takes the sign of y, so Mod(-30, 90) is 60, not -30.
        /// </summary>
        public static double Mod(double x, double y)
        {
            return x - Math.Floor(x / y) * y;
        }
    }
}
