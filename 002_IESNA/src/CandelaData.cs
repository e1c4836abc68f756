/*
 * Keeps a grid of luminous intensities as a DataTable whose rows follow the horizontal angles and
 * whose columns follow the vertical angles, beside two one-column tables that hold those angles in
 * rising order. OpenCandelaData turns the given lines into one token stream. It feeds the vertical
 * and then the horizontal angles through AddVerticalAngle and AddHorizontalAngle, which keep each
 * angle table sorted and insert a zero-filled column or row at the matching position, and then
 * writes the values in place. The indexer, the bounds and the angle getters read these tables
 * directly, and SaveCandelaData hands the whole object to an edition writer. Removing an angle
 * drops the grid row or column at the same index, so the three tables must stay parallel.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace IESNA
{
    /// <summary>
    /// 光源強度分布のデータテーブル
    /// </summary>
    public class CandelaData : Helper.BindableBase
    {
        /// <summary>
        /// Signature of the callback run at the end of OpenCandelaData; it takes no arguments, so a
        /// listener reads the new values back through this object.
        /// </summary>
        public delegate void CandelaDataReadDelegate();

        /// <summary>
        /// 光源強度分布のデータテーブル
        /// </summary>
        private DataTable _candela;

        /// <summary>
        /// 垂直角度リスト
        /// </summary>
        private DataTable _verticalAngles;

        /// <summary>
        /// 水平角度リスト
        /// </summary>
        private DataTable _horizontalAngles;

        /// <summary>
        /// 光源強度分布データテーブルの参照用データビュー
        /// </summary>
        private DataView _dataView;

        /// <summary>
        /// 垂直角度の最小値
        /// </summary>
        public double MinVerticalAngle
        {
            get
            {
                // Row 0 is the smallest angle because the Add methods keep the table in rising
                // order; the table is empty only inside OpenCandelaData between its Clear and the
                // first add, where Rows[0] would throw.
                return (double)_verticalAngles.Rows[0]["vertical"];
            }
        }

        /// <summary>
        /// 垂直角度の最大値
        /// </summary>
        public double MaxVerticalAngle
        {
            get
            {
                // The last row is the largest angle by the same sorted order; with a single angle
                // the minimum and the maximum are the same value.
                return (double)_verticalAngles.Rows[_verticalAngles.Rows.Count - 1]["vertical"];
            }
        }

        /// <summary>
        /// 水平角度の最小値
        /// </summary>
        public double MinHorizontalAngle
        {
            get
            {
                // Same sorted-order rule as the vertical bounds: row 0 of the horizontal table is
                // the smallest horizontal angle.
                return (double)_horizontalAngles.Rows[0]["horizontal"];
            }
        }

        /// <summary>
        /// 水平角度の最大値
        /// </summary>
        public double MaxHorizontalAngle
        {
            get
            {
                return (double)_horizontalAngles.Rows[_horizontalAngles.Rows.Count - 1]["horizontal"];
            }
        }

        /// <summary>
        /// 光源強度分布
        /// </summary>
        public DataView Candela
        {
            get
            {
                // The view is the grid's DefaultView, set in the constructor, so edits made
                // through it change the same rows the indexer reads.
                return _dataView;
            }
            set
            {
                // Assigning a new view replaces only what this property returns; the indexer and
                // the angle tables still work on _candela.
                SetProperty(ref _dataView, value);
            }
        }

        /// <summary>
        /// 垂直角度の数
        /// </summary>
        public int NumberOfVerticalAngles
        {
            get
            {
                // The count is read from the angle table itself.
                return _verticalAngles.Rows.Count;
            }
        }

        /// <summary>
        /// 水平角度の数
        /// </summary>
        public int NumberOfHorizontalAngles
        {
            get
            {
                return _horizontalAngles.Rows.Count;
            }
        }

        /// <summary>
        /// 光源強度分布を返すインデクサ
        /// </summary>
        /// <param name="verticalIndex"></param>
        /// <param name="horizontalIndex"></param>
        /// <returns></returns>
        public double this[int horizontalIndex, int verticalIndex]
        {
            get
            {
                // The first index picks the row, which is the horizontal angle, and the second
                // picks the column, which is the vertical angle; this[2, 0] is the value at the
                // third horizontal angle and the smallest vertical angle. The cast needs a double
                // in the cell, so every add fills new cells with 0.0 instead of leaving them
                // DBNull.
                return (double)_candela.Rows[horizontalIndex][verticalIndex];
            }
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public CandelaData()
        {
            // Seeds each of the three tables with a single 0.0 entry, so the bounds, the counts
            // and the indexer give values before any file is opened: both counts are 1 and this[0,
            // 0] is 0.0.
            _verticalAngles = new DataTable();

            _verticalAngles.Columns.Add("vertical", typeof(double));

            var vertical1 = _verticalAngles.NewRow();
            vertical1["vertical"] = 0.0;

            _verticalAngles.Rows.Add(vertical1);

            _horizontalAngles = new DataTable();

            _horizontalAngles.Columns.Add("horizontal", typeof(double));

            var horizontal1 = _horizontalAngles.NewRow();
            horizontal1["horizontal"] = 0.0;

            _horizontalAngles.Rows.Add(horizontal1);

            _candela = new DataTable();

            // The grid column is named from the angle text here, but the other methods reach grid
            // columns by position, not by name.
            _candela.Columns.Add(new DataColumn(0.0.ToString(), typeof(double)));

            var candela1 = _candela.NewRow();

            candela1[0.0.ToString()] = 0.0;

            _candela.Rows.Add(candela1);

            // The view is taken once; later clears and adds change the same table, so the view
            // keeps following the grid.
            _dataView = _candela.DefaultView;
        }

        /// <summary>
        /// 垂直角度を返します
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public double GetVerticalAngle(int index)
        {
            return (double)_verticalAngles.Rows[index]["vertical"];
        }

        /// <summary>
        /// 水平角度を返します
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public double GetHorizontalAngle(int index)
        {
            return (double)_horizontalAngles.Rows[index]["horizontal"];
        }

        /// <summary>
        /// ファイルを開いた際に呼び出されるデリゲート
        /// </summary>
        public CandelaDataReadDelegate OpenedCandelaData;

        /// <summary>
        /// 新しいファイルを開く場合に垂直角度のデータと水平角度のデータを初期化し
        /// 新しいファイルから読み込んだ垂直角度と水平角度をコレクションに登録します
        /// </summary>
        /// <param name="lines"></param>
        /// <param name="numberOfVerticalAngles"></param>
        /// <param name="numberOfHorizontalAngles"></param>
        public void OpenCandelaData(List<string> lines, int numberOfVerticalAngles, int numberOfHorizontalAngles)
        {
            // 垂直角度を初期化
            _verticalAngles.Rows.Clear();

            // 水平角度を初期化
            _horizontalAngles.Rows.Clear();

            // Columns are cleared as well as rows, so the grid starts with no columns and each
            // vertical angle rebuilds its own column.
            _candela.Rows.Clear();

            _candela.Columns.Clear();

            string split = " ";
            for (int i = 0; i < lines.Count; i++)
            {
                // One pass can leave single extra spaces from longer runs, but the split below
                // drops empty entries, so only the tokens remain.
                lines[i] = lines[i].Replace((split + split), split);
            }

            // Tokens from all lines go into one list, so a value may sit on any line; line breaks
            // carry no meaning past this point.
            List<string> datas = new List<string>();

            for (int i = 0; i < lines.Count; i++)
            {
                string[] results = lines[i].Split(split, StringSplitOptions.RemoveEmptyEntries);

                for (int j = 0; j < results.Length; j++)
                {
                    datas.Add(results[j]);
                }
            }

            // Vertical angles go in first so the grid has all its columns before any row exists,
            // and each row added by AddHorizontalAngle then gets 0.0 in every column.
            // AddVerticalAngle skips an angle that is already present.
            for (int i = 0; i < numberOfVerticalAngles; i++)
            {
                AddVerticalAngle(Double.Parse(datas[i], CultureInfo.InvariantCulture));
            }

            // The consumed tokens are dropped so the horizontal angles start at index 0; with 3
            // vertical angles, tokens 0 to 2 go and the old token 3 becomes the first horizontal
            // angle.
            for (int i = 0; i < numberOfVerticalAngles; i++)
            {
                datas.RemoveAt(0);
            }

            for (int i = 0; i < numberOfHorizontalAngles; i++)
            {
                AddHorizontalAngle(Double.Parse(datas[i], CultureInfo.InvariantCulture));
            }

            // The same trim leaves datas[0] at the first intensity value.
            for (int i = 0; i < numberOfHorizontalAngles; i++)
            {
                datas.RemoveAt(0);
            }

            // Values are read horizontal-major: all vertical values for the first horizontal
            // angle, then those for the next. Each value lands by position, so it matches the
            // angle read at the same position when the file lists the angles in rising order, the
            // order the Add methods sort them into.
            for (int h = 0; h < numberOfHorizontalAngles; h++)
            {
                for (int v = 0; v < numberOfVerticalAngles; v++)
                {
                    // Numbers are read with a point as the decimal mark, whatever the machine's culture.
                    _candela.Rows[h][v] = Double.Parse(datas[0], CultureInfo.InvariantCulture);
                    // Taking from the front each time keeps datas[0] as the next unread token.
                    datas.RemoveAt(0);
                }
            }

            // Listeners run only after all three tables are filled.
            if (OpenedCandelaData != null)
            {
                OpenedCandelaData();
            }
        }

        /// <summary>
        /// 光源強度分布データを指定された版の書式の文字列に変換します
        /// </summary>
        /// <param name="edition"></param>
        /// <returns></returns>
        public string SaveCandelaData(Edition edition)
        {
            string saveCandelaData = "";

            // Picks the writer for the given edition; an edition with no case here returns the
            // empty string.
            switch (edition)
            {
                case Edition.LM632019:
                    saveCandelaData = Editions.LM632019.SaveCandelaData(this);
                    break;
                case Edition.LM632002:
                    saveCandelaData = Editions.LM632002.SaveCandelaData(this);
                    break;
                case Edition.LM631995:
                    saveCandelaData = Editions.LM631995.SaveCandelaData(this);
                    break;
                case Edition.LM631991:
                    saveCandelaData = Editions.LM631991.SaveCandelaData(this);
                    break;
                case Edition.LM631986:
                    saveCandelaData = Editions.LM631986.SaveCandelaData(this);
                    break;
                default:
                    break;
            }

            return saveCandelaData;
        }

        /// <summary>
        /// Inserts a horizontal angle, with a matching grid row of 0.0, at the position that keeps
        /// the angles rising; an angle equal to one already present, by exact double comparison,
        /// changes nothing. For angles 0, 90 and 180, adding 45 reaches the last branch: the pair 0
        /// and 90 brackets it, so the angle and the row both go in at index 1.
        /// </summary>
        public void AddHorizontalAngle(double angle)
        {
            if (SearchAngle(angle, _horizontalAngles) != null)
                return;

            if (_horizontalAngles.Rows.Count == 0)
            {
                DataRow horizontalRow = _horizontalAngles.NewRow();
                horizontalRow["horizontal"] = angle;

                _horizontalAngles.Rows.Add(horizontalRow);

                DataRow candelaRow = _candela.NewRow();
                // A new row's cells are DBNull until set, so each current column gets 0.0 and the
                // indexer's cast works.
                for (int i = 0; i < _candela.Columns.Count; i++)
                {
                    candelaRow[i] = 0.0;
                }

                _candela.Rows.Add(candelaRow);
            }
            else if (_horizontalAngles.Rows.Count == 1)
            {
                // With one angle present, the new one goes before or after it; equality was
                // already ruled out by SearchAngle.
                if (angle < (double)_horizontalAngles.Rows[0]["horizontal"])
                {
                    DataRow horizontalRow = _horizontalAngles.NewRow();
                    horizontalRow["horizontal"] = angle;

                    _horizontalAngles.Rows.InsertAt(horizontalRow, 0);

                    DataRow candelaRow = _candela.NewRow();
                    for (int i = 0; i < _candela.Columns.Count; i++)
                    {
                        candelaRow[i] = 0.0;
                    }

                    _candela.Rows.InsertAt(candelaRow, 0);
                }
                else
                {
                    DataRow horizontalRow = _horizontalAngles.NewRow();
                    horizontalRow["horizontal"] = angle;

                    _horizontalAngles.Rows.Add(horizontalRow);

                    DataRow candelaRow = _candela.NewRow();
                    for (int i = 0; i < _candela.Columns.Count; i++)
                    {
                        candelaRow[i] = 0.0;
                    }

                    _candela.Rows.Add(candelaRow);
                }
            }
            else
            {
                if (angle < (double)_horizontalAngles.Rows[0]["horizontal"])
                {
                    DataRow horizontalRow = _horizontalAngles.NewRow();
                    horizontalRow["horizontal"] = angle;

                    _horizontalAngles.Rows.InsertAt(horizontalRow, 0);

                    DataRow candelaRow = _candela.NewRow();
                    for (int i = 0; i < _candela.Columns.Count; i++)
                    {
                        candelaRow[i] = 0.0;
                    }

                    _candela.Rows.InsertAt(candelaRow, 0);
                }
                else if ((double)_horizontalAngles.Rows[_horizontalAngles.Rows.Count - 1]["horizontal"] < angle)
                {
                    DataRow horizontalRow = _horizontalAngles.NewRow();
                    horizontalRow["horizontal"] = angle;

                    _horizontalAngles.Rows.Add(horizontalRow);

                    DataRow candelaRow = _candela.NewRow();
                    for (int i = 0; i < _candela.Columns.Count; i++)
                    {
                        candelaRow[i] = 0.0;
                    }

                    _candela.Rows.Add(candelaRow);
                }
                else
                {
                    // The angle lies strictly between the first and last angles and is no
                    // duplicate, so exactly one neighbouring pair brackets it.
                    for (int index = 0; index < _horizontalAngles.Rows.Count - 1; index++)
                    {
                        double a = (double)_horizontalAngles.Rows[index]["horizontal"];
                        double b = (double)_horizontalAngles.Rows[index + 1]["horizontal"];

                        if (a < angle && angle < b)
                        {
                            DataRow horizontalRow = _horizontalAngles.NewRow();
                            horizontalRow["horizontal"] = angle;

                            _horizontalAngles.Rows.InsertAt(horizontalRow, index + 1);

                            DataRow candelaRow = _candela.NewRow();
                            for (int i = 0; i < _candela.Columns.Count; i++)
                            {
                                candelaRow[i] = 0.0;
                            }

                            _candela.Rows.InsertAt(candelaRow, index + 1);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a vertical angle as a grid column at its sorted position and fills 0.0 into that
        /// column for every existing row. A new DataColumn leaves DBNull in existing rows, so this
        /// fill is what lets the indexer cast those cells. For angles 0, 45 and 90, adding 30
        /// inserts after index 0 at column ordinal 1; adding 120 matches no pair in the loop and is
        /// appended by the check after it.
        /// </summary>
        public void AddVerticalAngle(double angle)
        {
            int? index = SearchAngle(angle, _verticalAngles);

            if (index != null)
                return;

            if (_verticalAngles.Rows.Count == 0)
            {
                DataRow verticalRow = _verticalAngles.NewRow();
                verticalRow["vertical"] = angle;

                _verticalAngles.Rows.Add(verticalRow);

                // The column name is the angle text with each period swapped for a look-alike dot
                // character, so no column name holds a period; names must still differ, since
                // DataTable rejects a duplicate column name.
                DataColumn candelaColumn = new DataColumn(angle.ToString().Replace(".", "․"), typeof(double));

                _candela.Columns.Add(candelaColumn);

                index = SearchAngle(angle, _verticalAngles);

                for (int i = 0; i < _candela.Rows.Count; i++)
                {
                    _candela.Rows[i][index.Value] = 0.0;
                }
            }
            // An angle below the smallest of two or more goes first, as with one angle.
            else if (_verticalAngles.Rows.Count == 1 || angle < (double)_verticalAngles.Rows[0]["vertical"])
            {
                if (angle < (double)_verticalAngles.Rows[0]["vertical"])
                {
                    DataRow verticalRow = _verticalAngles.NewRow();
                    verticalRow["vertical"] = angle;

                    _verticalAngles.Rows.InsertAt(verticalRow, 0);

                    DataColumn candelaColumn = new DataColumn(angle.ToString().Replace(".", "․"), typeof(double));

                    _candela.Columns.Add(candelaColumn);

                    // Columns.Add always appends, so SetOrdinal moves the new column to the front
                    // to line up with row 0 of the angle table.
                    _candela.Columns[_candela.Columns.Count - 1].SetOrdinal(0);
                }
                else
                {
                    DataRow verticalRow = _verticalAngles.NewRow();
                    verticalRow["vertical"] = angle;

                    _verticalAngles.Rows.Add(verticalRow);

                    DataColumn candelaColumn = new DataColumn(angle.ToString().Replace(".", "․"), typeof(double));

                    _candela.Columns.Add(candelaColumn);
                }

                // Reads the angle's position again after the insert, 0 at the front or the last
                // index at the end, to fill the same column ordinal.
                index = SearchAngle(angle, _verticalAngles);

                for (int i = 0; i < _candela.Rows.Count; i++)
                {
                    _candela.Rows[i][index.Value] = 0.0;
                }
            }
            else
            {
                for (int i = 0; i < _verticalAngles.Rows.Count - 1; i++)
                {
                    double a = (double)_verticalAngles.Rows[i]["vertical"];
                    double b = (double)_verticalAngles.Rows[i + 1]["vertical"];

                    if (a < angle && angle < b)
                    {
                        DataRow verticalRow = _verticalAngles.NewRow();
                        verticalRow["vertical"] = angle;

                        _verticalAngles.Rows.InsertAt(verticalRow, i + 1);

                        DataColumn candelaColumn = new DataColumn(angle.ToString().Replace(".", "․"), typeof(double));

                        _candela.Columns.Add(candelaColumn);

                        // Moves the appended column to i + 1, the place the angle row went,
                        // keeping column v tied to angle row v.
                        _candela.Columns[_candela.Columns.Count - 1].SetOrdinal(i + 1);

                        index = SearchAngle(angle, _verticalAngles);

                        for (int j = 0; j < _candela.Rows.Count; j++)
                        {
                            _candela.Rows[j][index.Value] = 0.0;
                        }
                    }
                }

                // Appends above the largest angle; an angle inserted by the loop lies below the
                // last one, so it never reaches this branch.
                if ((double)_verticalAngles.Rows[_verticalAngles.Rows.Count - 1]["vertical"] < angle)
                {
                    DataRow verticalRow = _verticalAngles.NewRow();
                    verticalRow["vertical"] = angle;

                    _verticalAngles.Rows.Add(verticalRow);

                    DataColumn candelaColumn = new DataColumn(angle.ToString().Replace(".", "․"), typeof(double));

                    _candela.Columns.Add(candelaColumn);

                    index = SearchAngle(angle, _verticalAngles);

                    for (int j = 0; j < _candela.Rows.Count; j++)
                    {
                        _candela.Rows[j][index.Value] = 0.0;
                    }
                }
            }
        }

        /// <summary>
        /// 垂直角度もしくは水平角度の位置を返します
        /// </summary>
        /// <param name="angle"></param>
        /// <param name="angleDataTable"></param>
        /// <returns></returns>
        private int? SearchAngle(double angle, DataTable angleDataTable)
        {
            // Linear scan of column 0 with exact == on doubles, so 45 and 45.0000001 count as
            // different angles; it returns the row position, or null when the angle is absent.
            for (int index = 0; index < angleDataTable.Rows.Count; index++)
            {
                var row = angleDataTable.Rows[index];
                double rowAngle = (double)row[0];

                if (angle == rowAngle)
                {
                    return index;
                }
            }

            return null;
        }

        /// <summary>
        /// Refuses to remove the last remaining angle, which keeps the bounds and the indexer
        /// readable; the grid row at the same index goes too, which depends on the tables being
        /// parallel. An index outside the table throws from RemoveAt.
        /// </summary>
        public void RemoveAtHorizontalAngle(int index)
        {
            if (_horizontalAngles.Rows.Count <= 1)
                return;

            _horizontalAngles.Rows.RemoveAt(index);
            _candela.Rows.RemoveAt(index);
        }

        /// <summary>
        /// Vertical counterpart: removing angle row index removes grid column index, which matches
        /// only because every insert keeps column ordinals in step with the angle rows.
        /// </summary>
        public void RemoveAtVerticalAngle(int index)
        {
            if (_verticalAngles.Rows.Count <= 1)
                return;

            _verticalAngles.Rows.RemoveAt(index);
            _candela.Columns.RemoveAt(index);
        }
    }
}
