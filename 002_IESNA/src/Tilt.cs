/*
 * Keeps a luminaire's tilt table as angle and factor rows in a DataTable, with the tilt status,
 * tilt file name and lamp-to-luminaire geometry, and raises change notifications through
 * BindableBase. OpenTilt consumes the caller's line list: it drops the lines before TILT=, reads
 * the status, then parses the values that follow for INCLUDE, or the named file beside the IES
 * file for FILE. SaveTilt writes the TILT= line and, through SaveInclude, the edition's layout
 * from Editions, either inline or into a separate file. Row events keep NumberOfTiltAngles equal
 * to the row count.
 */
using IESNA.Helper;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using File = System.IO.File;

namespace IESNA
{
    public class Tilt : BindableBase
    {
        /// <summary>
        /// Rows stay in the order they were added. GetAngle and GetFactor index these rows, while
        /// only AnglesView is sorted by angle.
        /// </summary>
        private DataTable _angles;
        private TiltStatus[] _tiltStatuses;
        private TiltStatus _selectedTiltStatus;
        private string _filePath;
        private int _lampToLuminaireGeometry;
        private int _numberOfTiltAngles;
        private DataView _anglesView;

        public delegate void SelectedTiltStatusChangedDelegate(TiltStatus newTiltStatus);

        /// <summary>
        /// This is a plain delegate field, not an event, so assigning it with = replaces any
        /// earlier handler. The SelectedTiltStatus setter calls it.
        /// </summary>
        public SelectedTiltStatusChangedDelegate SelectedTiltStatusChanged;

        public TiltStatus[] TiltStatuses { get => _tiltStatuses; set => SetProperty(ref _tiltStatuses, value); }

        public TiltStatus SelectedTiltStatus
        {
            get => _selectedTiltStatus;
            set
            {
                // The callback runs on every set, even when SetProperty finds the value unchanged
                // and raises no PropertyChanged.
                SetProperty(ref _selectedTiltStatus, value);
                if (SelectedTiltStatusChanged != null)
                {
                    SelectedTiltStatusChanged(value);
                }
            }
        }

        public string FilePath { get => _filePath; set => SetProperty(ref _filePath, value); }

        public int LampToLuminaireGeometry { get => _lampToLuminaireGeometry; set => SetProperty(ref _lampToLuminaireGeometry, value); }

        /// <summary>
        /// Set by the row handlers and reset by OpenTilt. LM63.Candela and the edition writers loop
        /// up to this count, so it must match the rows.
        /// </summary>
        public int NumberOfTiltAngles { get => _numberOfTiltAngles; set => SetProperty(ref _numberOfTiltAngles, value); }

        public DataView AnglesView { get => _anglesView; set => SetProperty(ref _anglesView, value); }

        public Tilt()
        {
            _angles = new DataTable();
            _angles.Columns.Add("angle", typeof(double));
            _angles.Columns.Add("factor", typeof(double));
            // The sort applies to the view only: an edited table is shown ordered by angle, while
            // Rows keep their order.
            _angles.DefaultView.Sort = "angle ASC";
            // Both handlers set NumberOfTiltAngles to Rows.Count, so adding, editing or removing
            // rows keeps the count in step.
            _angles.RowChanged += Angles_RowChanged;
            _angles.RowDeleted += Angles_RowDeleted;
            AnglesView = _angles.DefaultView;
        }

        private void Angles_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            NumberOfTiltAngles = _angles.Rows.Count;
        }

        private void Angles_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            NumberOfTiltAngles = _angles.Rows.Count;
        }

        /// <summary>
        /// Returns specific angle in Angles table.
        /// </summary>
        /// <param name="index">Row index</param>
        public double GetAngle(int index)
        {
            // Casts the stored value to double. The index is a position in Rows, from 0 to
            // NumberOfTiltAngles - 1.
            return (double)_angles.Rows[index]["angle"];
        }

        /// <summary>
        /// Returns specific factor in Angles table.
        /// </summary>
        /// <param name="index">Row index</param>
        public double GetFactor(int index)
        {
            return (double)_angles.Rows[index]["factor"];
        }

        /// <summary>
        /// Add the line based on selected angle/factor in the Angles table.
        /// </summary>
        /// <param name="angle">Angle</param>
        /// <param name="factor">Factor</param>
        public void Add(double angle, double factor)
        {
            DataRow newDataRow = _angles.NewRow();
            newDataRow["angle"] = angle;
            newDataRow["factor"] = factor;
            _angles.Rows.Add(newDataRow);
        }

        /// <summary>
        /// Remove the line of the table.
        /// </summary>
        /// <param name="dataRow">The line to be deleted.</param>
        public void Remove(DataRow dataRow)
        {
            _angles.Rows.Remove(dataRow);
        }

        /// <summary>
        /// Matches EditionSection.EditionChanged, to which LM63 subscribes it. An edition with no
        /// case leaves TiltStatuses null.
        /// </summary>
        public void EditionChanged(Edition newEdition)
        {
            switch (newEdition)
            {
                case Edition.LM632019:
                    TiltStatuses = Editions.LM632019.TiltStatus;
                    break;
                case Edition.LM632002:
                    TiltStatuses = Editions.LM632002.TiltStatus;
                    break;
                case Edition.LM631995:
                    TiltStatuses = Editions.LM631995.TiltStatus;
                    break;
                case Edition.LM631991:
                    TiltStatuses = Editions.LM631991.TiltStatus;
                    break;
                case Edition.LM631986:
                    TiltStatuses = Editions.LM631986.TiltStatus;
                    break;
                default:
                    TiltStatuses = null;
                    break;
            }
        }

        /// <summary>
        /// Reads a standalone tilt file. OpenInclude takes the geometry, then the count, then that
        /// many angles and factors from the token list.
        /// </summary>
        public void Open(string tiltFilePath)
        {
            string text = File.ReadAllText(tiltFilePath);
            // Splitting on spaces too gives one value per item, which OpenInclude counts the same
            // way as a full line. CRLF and LF both end a line.
            var lines = text.Split(new string[] { " ", "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            OpenInclude(lines);
        }

        /// <summary>
        /// Saves the TILT table in an external file.
        /// </summary>
        /// <param name="edition">Selected edition</param>
        /// <param name="tiltFilePath">Output path of TILT data</param>
        public void Save(Edition edition, string tiltFilePath)
        {
            // SaveInclude returns an empty string for an edition with no case, and the file is
            // then written empty.
            string includeText = SaveInclude(edition);
            File.WriteAllText(tiltFilePath, includeText);
        }

        /// <summary>
        /// Opens tilt data in an IESNA file. Checks number of data if it's compatible with reported number of angles. If tilt is stored as a file, opens the other file.
        /// </summary>
        /// <param name="lines">IES file string</param>
        /// <param name="iesFilePath">IES file path</param>
        public void OpenTilt(List<string> lines, string iesFilePath)
        {
            // Resets status, path, geometry, count and rows first, so nothing from a previously
            // opened file survives a new open.
            SelectedTiltStatus = TiltStatus.NONE;
            FilePath = "";
            LampToLuminaireGeometry = 0;
            NumberOfTiltAngles = 0;
            _angles.Rows.Clear();

            bool tiltLineFound = false;
            // Iterates over a copy because lines is changed inside the loop; removing from the
            // list being enumerated would throw. The removals change the caller's list, which
            // LM63.Open then hands on to DataHeader.
            foreach (var line in lines.ToList())
            {
                if (line.ToUpper().StartsWith("TILT="))
                {
                    tiltLineFound = true;
                }
                else
                {
                    if (!tiltLineFound)
                    {
                        lines.Remove(line);
                    }
                    else
                    {
                        // Stops at the first line after TILT=, leaving the TILT line at lines[0].
                        // If no line starts with TILT=, every line is removed and the read of
                        // lines[0] below throws.
                        break;
                    }
                }
            }

            // "TILT=INCLUDE" splits into TILT and INCLUDE. The value is compared exactly, while
            // the prefix above was matched in any case.
            string[] valuesTILT = lines[0].Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
            // Removing the TILT line leaves lines[0] at what follows it, which OpenInclude or the
            // data header reads next.
            lines.Remove(lines[0]);

            if (valuesTILT[1] == "NONE")
            {
                SelectedTiltStatus = TiltStatus.NONE;
            }
            else if (valuesTILT[1] == "INCLUDE")
            {
                SelectedTiltStatus = TiltStatus.INCLUDE;
                OpenInclude(lines);
            }
            else
            {
                SelectedTiltStatus = TiltStatus.FILE;
                // Any other value is taken as a file name and kept as written, for SaveTilt to
                // write back.
                FilePath = valuesTILT[1];

                // Makes a relative tilt file name resolve next to the IES file.
                string fullPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(iesFilePath), valuesTILT[1]));

                if (!File.Exists(fullPath))
                {
                    // A missing file throws an Exception with no message of its own. LM63.Open
                    // catches it and shows its message.
                    throw new Exception();
                }
                else
                {
                    string text = File.ReadAllText(fullPath);
                    // Same token split as Open. Here the IES lines after TILT= are left untouched
                    // for the data header.
                    var lines2 = text.Split(new string[] { " ", "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    OpenInclude(lines2);
                }
            }
        }

        /// <summary>
        /// Saves the TILT to the IESNA file.
        /// </summary>
        /// <param name="edition">Selected edition</param>
        /// <param name="tiltPath">Output path of TILT data in case of TILT=FILE</param>
        /// <returns>String of TILT table in IES files</returns>
        /// <exception cref="Exception">In case of lack of tilt file. Empty or Null.</exception>
        public string SaveTilt(Edition edition, string tiltPath)
        {
            string text = "TILT=";
            switch (SelectedTiltStatus)
            {
                case TiltStatus.NONE:
                    text += "NONE" + Environment.NewLine;
                    break;
                case TiltStatus.INCLUDE:
                    text += "INCLUDE" + Environment.NewLine;
                    text += SaveInclude(edition);
                    break;
                case TiltStatus.FILE:
                    // For FILE the path must be set before anything is written. When it is not,
                    // the exception leaves both the IES file and the tilt file untouched.
                    if (string.IsNullOrEmpty(FilePath))
                    {
                        throw new Exception("TILT FilePath is Null or Empty.");
                    }
                    // Only the file name goes into the IES text. The table itself is written to
                    // tiltPath, a separate argument that need not equal FilePath.
                    text += FilePath + Environment.NewLine;
                    string includeFile = SaveInclude(edition);
                    SaveFile(tiltPath, includeFile);
                    break;
            }
            return text;
        }

        /// <summary>
        /// Opens tilt data in an IESNA file. Reads as many angles and factors as the reported number of angles.
        /// </summary>
        /// <param name="lines">IES file string</param>
        private void OpenInclude(List<string> lines)
        {
            string delimiter = " ";
            // The first two items are the lamp-to-luminaire geometry and the number of pairs; each
            // is parsed as an integer and removed.
            LampToLuminaireGeometry = int.Parse(lines[0]);
            lines.RemoveAt(0);
            int numberOfTiltDataPairs = int.Parse(lines[0]);
            lines.RemoveAt(0);
            _angles.Rows.Clear();

            List<double> angles = new List<double>();

            // Whole items are consumed until at least the given count of values has been read, so
            // angles may span several lines. The angles must end where an item ends, since the
            // factors start on the next item. In a tilt file, each item holds one value.
            int n = 0;
            while (n < numberOfTiltDataPairs)
            {
                string[] values = lines[0].Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                n += values.Length;
                for (int i = 0; i < values.Length; i++)
                {
                    angles.Add(double.Parse(values[i], CultureInfo.InvariantCulture));
                }
                lines.RemoveAt(0);
            }

            List<double> factors = new List<double>();

            n = 0;
            while (n < numberOfTiltDataPairs)
            {
                string[] values = lines[0].Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                n += values.Length;
                for (int i = 0; i < values.Length; i++)
                {
                    factors.Add(double.Parse(values[i], CultureInfo.InvariantCulture));
                }
                lines.RemoveAt(0);
            }

            // Rows are added in read order, each angle paired with the factor at the same
            // position. Each Add raises RowChanged, which updates NumberOfTiltAngles.
            for (int i = 0; i < angles.Count; i++)
            {
                DataRow newDataRow = _angles.NewRow();
                newDataRow["angle"] = angles[i];
                newDataRow["factor"] = factors[i];
                _angles.Rows.Add(newDataRow);
            }
        }

        /// <summary>
        /// Chooses the Editions writer for the edition, so that edition's line limits apply. An
        /// edition with no case gives an empty string.
        /// </summary>
        private string SaveInclude(Edition edition)
        {
            string includeData = "";
            switch (edition)
            {
                case Edition.LM632019:
                    includeData = Editions.LM632019.SaveTilt(this);
                    break;
                case Edition.LM632002:
                    includeData = Editions.LM632002.SaveTilt(this);
                    break;
                case Edition.LM631995:
                    includeData = Editions.LM631995.SaveTilt(this);
                    break;
                case Edition.LM631991:
                    includeData = Editions.LM631991.SaveTilt(this);
                    break;
                case Edition.LM631986:
                    includeData = Editions.LM631986.SaveTilt(this);
                    break;
                default:
                    break;
            }
            return includeData;
        }

        private void SaveFile(string filename, string text)
        {
            // StreamWriter(string) creates or overwrites the file and writes UTF-8 without a byte
            // order mark. Close flushes the text.
            StreamWriter sw = new StreamWriter(filename);
            sw.Write(text);
            sw.Close();
        }
    }
}
