/*
 * Tracks which edition of the photometric file format is selected, detects it from the header line
 * of an opened file and writes that line back out. Setting SelectedEdition, in code or through
 * OpenEdition, raises EditionChanged with the new value.
 */
using System;
using System.Collections.Generic;

namespace IESNA
{
    /// <summary>
    /// IESファイルの先頭に記載されている文字列
    /// </summary>
    public class EditionSection : Helper.BindableBase
    {
        /// <summary>
        /// バージョン
        /// </summary>
        public Edition[] Editions = (Edition[])Enum.GetValues(typeof(Edition));

        /// <summary>
        /// 選択中のバージョン
        /// </summary>
        private Edition _selectedEdition;

        /// <summary>
        /// 選択中のバージョン
        /// </summary>
        public Edition SelectedEdition
        {
            get
            {
                return _selectedEdition;
            }
            set
            {
                SetProperty(ref _selectedEdition, value);

                // The event fires on every assignment, after SetProperty, even when the value is
                // unchanged.
                if (EditionChanged != null)
                {
                    EditionChanged(_selectedEdition);
                }
            }
        }

        public delegate void EditionChangedDelegate(Edition newEdition);

        public event EditionChangedDelegate EditionChanged;

        /// <summary>
        /// 開かれたファイルの情報により選択中の版を更新する
        /// </summary>
        /// <param name="lines"></param>
        public void OpenEdition(List<string> lines)
        {
            // Lines are dropped from the front until one matches a known header. The match is on
            // the whole line upper-cased, with no trimming, so a trailing space prevents a match;
            // iesna:lm-63-2002 matches the 2002 case.
            while (lines.Count > 0)
            {
                if (lines[0].ToUpper() == "IES")
                {
                    lines.Remove(lines[0]);
                    SelectedEdition = Edition.LM631986;
                    return;
                }
                else if (lines[0].ToUpper() == "IESNA:LM-63-1991")
                {
                    lines.Remove(lines[0]);
                    SelectedEdition = Edition.LM631991;
                    return;
                }
                else if (lines[0].ToUpper() == "IESNA:LM-63-1995")
                {
                    lines.Remove(lines[0]);
                    SelectedEdition = Edition.LM631995;
                    return;
                }
                else if (lines[0].ToUpper() == "IESNA:LM-63-2002")
                {
                    lines.Remove(lines[0]);
                    SelectedEdition = Edition.LM632002;
                    return;
                }
                else if (lines[0].ToUpper() == "IESNA:LM-63-2019")
                {
                    lines.Remove(lines[0]);
                    SelectedEdition = Edition.LM632019;
                    return;
                }
                else
                {
                    lines.RemoveAt(0);
                }
            }

            // Reached only when no line matched, and by then every line has been removed from the
            // list.
            throw new Exceptions.NotIESNAFile();
        }

        public string SaveEdition()
        {
            string saveEdition = "";

            switch (SelectedEdition)
            {
                case Edition.LM631986:
                    // Each header ends with Environment.NewLine, so the line break follows the
                    // running platform.
                    saveEdition = "IES" + Environment.NewLine;
                    break;
                case Edition.LM631991:
                    saveEdition = "IESNA:LM-63-1991" + Environment.NewLine;
                    break;
                case Edition.LM631995:
                    saveEdition = "IESNA:LM-63-1995" + Environment.NewLine;
                    break;
                case Edition.LM632002:
                    saveEdition = "IESNA:LM-63-2002" + Environment.NewLine;
                    break;
                case Edition.LM632019:
                // Any edition without its own case is written with the 2019 header.
                default:
                    saveEdition = "IESNA:LM-63-2019" + Environment.NewLine;
                    break;
            }

            return saveEdition;
        }
    }
}
