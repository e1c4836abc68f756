/*
 * Keeps the keyword lines of a photometric file as rows of keyword and value strings in a
 * DataTable. OpenKeywords fills the table from the front of a shared line list up to the TILT=
 * line, and SaveKeywords writes each row back as [keyword]value through the writer for the chosen
 * edition. EditionChanged takes an Edition, as the EditionSection event passes one, and swaps in
 * that edition's reserved keyword list. Private rule methods test one keyword at a time for
 * length, case, spaces, membership in the reserved list, repetition in the table and a leading
 * underscore, and each returns OK or NG.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace IESNA
{
    /// <summary>
    /// キーワードセクション
    /// </summary>
    public class Keywords : Helper.BindableBase
    {
        /// <summary>
        /// 登録済みの予約語リスト
        /// </summary>
        private string[] _reservedKeywords;

        /// <summary>
        /// 文字列の長さに関するルールの適応／非適用
        /// </summary>
        private bool _isLengthRule = true;

        /// <summary>
        /// 大文字限定ルールの適応／非適用
        /// </summary>
        private bool _isUpperRule = true;

        /// <summary>
        /// スペース禁止ルールの適応／非適用
        /// </summary>
        private bool _isSpaceRule = true;

        /// <summary>
        /// 予約語ルールの適応／非適用
        /// </summary>
        private bool _isReservedRule = true;

        /// <summary>
        /// 重複禁止ルールの適応／非適用
        /// </summary>
        private bool _isDuplicationRule = true;

        /// <summary>
        /// ユーザー定義語ルールの適応／非適用
        /// </summary>
        private bool _isUserDefineRule = true;

        /// <summary>
        /// 登録済みの予約語リスト
        /// </summary>
        public string[] ReservedKeywords
        {
            get
            {
                return _reservedKeywords;
            }
            set
            {
                SetProperty(ref _reservedKeywords, value);
            }
        }

        /// <summary>
        /// キーワードセクションの登録内容を返すデータテーブル
        /// </summary>
        private DataTable _dataTable;

        /// <summary>
        /// キーワードセクションの登録内容を返すデータテーブル
        /// </summary>
        public DataTable DataTable
        {
            get
            {
                return _dataTable;
            }
            set
            {
                SetProperty(ref _dataTable, value);
            }
        }

        /// <summary>
        /// 文字列の長さに関するルールの適応／非適用
        /// </summary>
        public bool IsLengthRule
        {
            get
            {
                return _isLengthRule;
            }
            set
            {
                SetProperty(ref _isLengthRule, value);
            }
        }

        /// <summary>
        /// 大文字限定ルールの適応／非適用
        /// </summary>
        public bool IsUpperRule
        {
            get { return _isUpperRule; }
            set { SetProperty(ref _isUpperRule, value); }
        }

        /// <summary>
        /// スペース禁止ルールの適応／非適用
        /// </summary>
        public bool IsSpaceRule
        {
            get
            {
                return _isSpaceRule;
            }
            set
            {
                SetProperty(ref _isSpaceRule, value);
            }
        }

        /// <summary>
        /// 予約語ルールの適応／非適用
        /// </summary>
        public bool IsReservedRule
        {
            get
            {
                return _isReservedRule;
            }
            set
            {
                SetProperty(ref _isReservedRule, value);
            }
        }

        /// <summary>
        /// 重複禁止ルールの適応／非適用
        /// </summary>
        public bool IsDuplicationRule
        {
            get
            {
                return _isDuplicationRule;
            }
            set
            {
                SetProperty(ref _isDuplicationRule, value);
            }
        }

        /// <summary>
        /// ユーザー定義語ルールの適応／非適用
        /// </summary>
        public bool IsUserDefineRule
        {
            get
            {
                return _isUserDefineRule;
            }
            set
            {
                SetProperty(ref _isUserDefineRule, value);
            }
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public Keywords()
        {
            // Both columns hold strings; SaveKeywords casts each cell to string, so rows must hold
            // text rather than DBNull.
            DataTable = new DataTable();

            DataTable.Columns.Add("keyword", typeof(string));
            DataTable.Columns.Add("value", typeof(string));
        }

        /// <summary>
        /// 版が変更された際にその版に適した予約語リストを登録します
        /// </summary>
        /// <param name="newEdition"></param>
        public void EditionChanged(Edition newEdition)
        {
            // An edition with no case sets the list to null; ReservedRule iterates this list, so
            // it needs a non-null list set here first.
            switch (newEdition)
            {
                case Edition.LM632019:
                    ReservedKeywords = Editions.LM632019.ReservedKeywords;
                    break;
                case Edition.LM632002:
                    ReservedKeywords = Editions.LM632002.ReservedKeywords;
                    break;
                case Edition.LM631995:
                    ReservedKeywords = Editions.LM631995.ReservedKeywords;
                    break;
                case Edition.LM631991:
                    ReservedKeywords = Editions.LM631991.ReservedKeywords;
                    break;
                case Edition.LM631986:
                    ReservedKeywords = Editions.LM631986.ReservedKeywords;
                    break;
                default:
                    ReservedKeywords = null;
                    break;
            }
        }

        /// <summary>
        /// ファイルを開く場合に自分自身のデータテーブルへキーワードを登録します
        /// </summary>
        /// <param name="lines"></param>
        public void OpenKeywords(List<string> lines)
        {
            // Rows from an earlier file are cleared before reading.
            DataTable.Rows.Clear();

            // Reading stops at the first line that begins with TILT=, and the list must contain
            // such a line, because lines[0] throws once the list is empty.
            while (lines[0].StartsWith("TILT=") == false)
            {
                // For the line [TEST] 123, startIndex is 0 and endIndex is 5, so the keyword is
                // TEST and the value is " 123", keeping the space after the bracket.
                int startIndex = lines[0].IndexOf('[');
                int endIndex = lines[0].IndexOf(']');

                // A line without brackets, as older editions' free text, gives an empty keyword.
                string keyword = lines[0].Substring(startIndex + 1, Math.Max(endIndex - startIndex - 1, 0));
                // With no closing bracket, endIndex is -1 and the value is the whole line.
                string value = lines[0].Substring(endIndex + 1);

                var row = DataTable.NewRow();
                row["keyword"] = keyword;
                row["value"] = value;

                DataTable.Rows.Add(row);

                // Each handled line is removed, so afterwards the list starts at the TILT= line.
                lines.RemoveAt(0);
            }
        }

        /// <summary>
        /// キーワードセクションのデータを指定された版の書式の文字列に変換します
        /// </summary>
        /// <param name="edition"></param>
        /// <returns></returns>
        public string SaveKeywords(Edition edition)
        {
            string saveKeywords = "";
            for (int i = 0; i < DataTable.Rows.Count; i++)
            {
                // A keyword longer than 18 characters aborts the save with KeywordLengthTooLong
                // and discards the text built so far; a keyword of exactly 18 characters passes.
                if (18 < ((string)DataTable.Rows[i]["keyword"]).Length)
                {
                    throw new Exceptions.KeywordLengthTooLong();
                }

                string keywordValue = "[" + (string)DataTable.Rows[i]["keyword"] + "]" + (string)DataTable.Rows[i]["value"];

                // LM631986 has no case here, so no keyword lines are written for that edition,
                // though the length check above still runs.
                switch (edition)
                {
                    case Edition.LM632019:
                        saveKeywords += Editions.LM632019.SaveKeyword(keywordValue);
                        break;
                    case Edition.LM632002:
                        saveKeywords += Editions.LM632002.SaveKeyword(keywordValue);
                        break;
                    case Edition.LM631995:
                        saveKeywords += Editions.LM631995.SaveKeyword(keywordValue);
                        break;
                    case Edition.LM631991:
                        saveKeywords += Editions.LM631991.SaveKeyword(keywordValue);
                        break;
                    default:
                        break;
                }
            }

            return saveKeywords;
        }

        /// <summary>
        /// キーワードセクションを1行追加します
        /// </summary>
        public void AddRow()
        {
            var newRow = DataTable.NewRow();

            // Empty strings instead of DBNull let the string casts in SaveKeywords and
            // DuplicationRule succeed for a blank row.
            newRow["keyword"] = string.Empty;
            newRow["value"] = string.Empty;

            DataTable.Rows.Add(newRow);
        }



        /// <summary>
        /// Appends the pair exactly as given; none of the rule methods is applied.
        /// </summary>
        public void Add(string keyword, string value)
        {
            var newRow = DataTable.NewRow();

            newRow["keyword"] = keyword;
            newRow["value"] = value;

            DataTable.Rows.Add(newRow);
        }

        /// <summary>
        /// 文字列の長さに関するルール
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        private RuleResult LengthRule(string keyword)
        {
            // NG once the keyword reaches 18 characters, so the longest keyword that passes has
            // 17.
            if (18 <= keyword.Length)
            {
                return RuleResult.NG;
            }
            else
            {
                return RuleResult.OK;
            }
        }

        /// <summary>
        /// 大文字限定ルール
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        private RuleResult UpperRule(string keyword)
        {
            // Compares the keyword with its upper-cased copy; any lower-case letter makes them
            // differ, so Test is NG and TEST is OK.
            string upper = keyword.ToUpper();

            if (keyword.CompareTo(upper) != 0)
            {
                return RuleResult.NG;
            }
            else
            {
                return RuleResult.OK;
            }
        }

        /// <summary>
        /// スペース禁止ルール
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        private RuleResult SpaceRule(string keyword)
        {
            // Only the ordinary space character counts; a tab leaves the string unchanged, so the
            // keyword passes.
            string removedSpace = keyword.Replace(" ", "");

            if (keyword.CompareTo(removedSpace) != 0)
            {
                return RuleResult.NG;
            }
            else
            {
                return RuleResult.OK;
            }
        }

        /// <summary>
        /// 文字列の予約語に関するルール
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        private RuleResult ReservedRule(string keyword)
        {
            // OK only for an exact, case-sensitive match with an entry in the list that
            // EditionChanged set.
            foreach (var item in _reservedKeywords)
            {
                if (item.Equals(keyword))
                {
                    return RuleResult.OK;
                }
            }

            return RuleResult.NG;
        }

        /// <summary>
        /// 文字列の重複に関するルール
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        private RuleResult DuplicationRule(string keyword)
        {
            // MORE and OTHER may appear any number of times. Any other keyword is NG when a row
            // already holds it, so the check suits a candidate not yet in the table; a keyword
            // already stored would match its own row.
            if (keyword == "MORE" || keyword == "OTHER")
            {
                return RuleResult.OK;
            }

            for (int i = 0; i < DataTable.Rows.Count; i++)
            {
                if ((string)DataTable.Rows[i]["keyword"] == keyword)
                {
                    return RuleResult.NG;
                }
            }

            return RuleResult.OK;
        }

        /// <summary>
        /// ユーザー定義語ルール
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        private RuleResult UserDefineRule(string keyword)
        {
            // NG for a keyword that starts with an underscore and OK otherwise, including for the
            // empty string.
            if (keyword.StartsWith('_'))
            {
                return RuleResult.NG;
            }

            return RuleResult.OK;
        }
    }
}
