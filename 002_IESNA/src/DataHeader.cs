/*
 * Holds the numeric header of a photometric file as bindable properties: lamps, lumens,
 * multiplier, angle counts, photometric and unit types, luminaire size, ballast factor and input
 * watts. OpenDataHeader takes whole lines from the front of a shared list until it has at least
 * thirteen tokens, parses them by position and leaves the list starting at the line after them.
 * SaveDataHeader passes the object to the writer for the chosen edition, which reads the
 * properties back.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;

namespace IESNA
{
    /// <summary>
    /// データ部
    /// </summary>
    public class DataHeader : Helper.BindableBase
    {
        /// <summary>
        /// ランプ数
        /// </summary>
        private int _numberOfLamps;

        /// <summary>
        /// ランプ1本あたりの光束
        /// </summary>
        private double _lumensPerLamp;

        /// <summary>
        /// ランプと照明器具の乗数
        /// </summary>
        private double _multiplier;

        /// <summary>
        /// 垂直角度データの数
        /// </summary>
        private int _numberOfVerticalAngles;

        /// <summary>
        /// 水平角度データの数
        /// </summary>
        private int _numberOfHorizontalAngles;

        /// <summary>
        /// 測光種別
        /// </summary>
        private PhotometricType[] _photometricTypes = (PhotometricType[])Enum.GetValues(typeof(PhotometricType));

        /// <summary>
        /// 選択中の測光の種別
        /// </summary>
        private PhotometricType _photometricType;

        /// <summary>
        /// 単位種別
        /// </summary>
        private UnitType[] _unitTypes = (UnitType[])Enum.GetValues(typeof(UnitType));

        /// <summary>
        /// 選択中の単位の種別
        /// </summary>
        private UnitType _unitType;

        /// <summary>
        /// 器具の幅
        /// </summary>
        private double _width;

        /// <summary>
        /// 器具の長さ
        /// </summary>
        private double _length;

        /// <summary>
        /// 器具の高さ
        /// </summary>
        private double _height;

        /// <summary>
        /// バラスト係数
        /// </summary>
        private double _ballastFactor;

        /// <summary>
        /// 光源
        /// </summary>
        private Aperture _aperture;

        /// <summary>
        /// 将来使用
        /// </summary>
        private double _futureUse;

        /// <summary>
        /// ファイル内部番号
        /// </summary>
        private double _fileGenerationInfo;

        /// <summary>
        /// ランプとバラストの情報
        /// </summary>
        private double _ballastLampPhotometricFactor;

        /// <summary>
        /// 器具の定格
        /// </summary>
        private double _inputWatts;

        /// <summary>
        /// ランプ数
        /// </summary>
        public int NumberOfLamps
        {
            get { return _numberOfLamps; }
            set
            {
                // Every setter in this class only forwards to SetProperty of the base class; none
                // checks the range or sign of a value.
                SetProperty(ref _numberOfLamps, value);
            }


        }

        /// <summary>
        /// ランプ1本あたりの光束[lm]
        /// </summary>
        public double LumensPerLamp
        {
            get { return _lumensPerLamp; }
            set
            {
                SetProperty(ref _lumensPerLamp, value);
            }
        }

        /// <summary>
        /// ランプと照明器具の乗数
        /// </summary>
        public double Multiplier
        {
            get { return _multiplier; }
            set
            {
                SetProperty(ref _multiplier, value);
            }
        }

        /// <summary>
        /// 垂直角度データの数
        /// </summary>
        public int NumberOfVerticalAngles
        {
            // This count and the horizontal one are plain numbers here, separate from the row
            // counts of a CandelaData table; nothing in this class keeps them in step.
            get { return _numberOfVerticalAngles; }
            set
            {
                SetProperty(ref _numberOfVerticalAngles, value);
            }
        }

        /// <summary>
        /// 水平角度データの数
        /// </summary>
        public int NumberOfHorizontalAngles
        {
            get { return _numberOfHorizontalAngles; }
            set
            {
                SetProperty(ref _numberOfHorizontalAngles, value);
            }
        }

        /// <summary>
        /// 測光の種別
        /// </summary>
        public PhotometricType[] PhotometricTypes
        {
            // Holds every PhotometricType value from Enum.GetValues, in order of the underlying
            // value; the chosen one is kept in PhotometricType.
            get { return _photometricTypes; }
            set
            {
                SetProperty(ref _photometricTypes, value);
            }
        }

        /// <summary>
        /// 選択中の測光の種別
        /// </summary>
        public PhotometricType PhotometricType
        {
            get { return _photometricType; }
            set
            {
                SetProperty(ref _photometricType, value);
            }
        }

        /// <summary>
        /// 単位の種別
        /// </summary>
        public UnitType[] UnitTypes
        {
            // Holds each declared UnitType value from the field initialiser; the chosen one is
            // kept in UnitType.
            get { return _unitTypes; }
            set
            {
                SetProperty(ref _unitTypes, value);
            }
        }

        /// <summary>
        /// 選択中の単位の種別
        /// </summary>
        public UnitType UnitType
        {
            get { return _unitType; }
            set
            {
                SetProperty(ref _unitType, value);
            }
        }

        /// <summary>
        /// 器具の幅
        /// </summary>
        public double Width
        {
            get { return _width; }
            set
            {
                SetProperty(ref _width, value);
            }
        }

        /// <summary>
        /// 器具の長さ
        /// </summary>
        public double Length
        {
            get { return _length; }
            set
            {
                SetProperty(ref _length, value);
            }
        }

        /// <summary>
        /// 器具の高さ
        /// </summary>
        public double Height
        {
            get { return _height; }
            set
            {
                SetProperty(ref _height, value);
            }
        }

        /// <summary>
        /// バラスト係数
        /// </summary>
        public double BallastFactor
        {
            get { return _ballastFactor; }
            set
            {
                SetProperty(ref _ballastFactor, value);
            }
        }

        /// <summary>
        /// 光源
        /// </summary>
        public Aperture Aperture
        {
            get
            {
                return _aperture;
            }
            set
            {
                SetProperty(ref _aperture, value);
            }
        }

        /// <summary>
        /// 将来使用
        /// </summary>
        public double FutureUse
        {
            get
            {
                return _futureUse;
            }
            set
            {
                SetProperty(ref _futureUse, value);
            }
        }

        /// <summary>
        /// ファイル内部番号
        /// </summary>
        public double FileGenerationInfo
        {
            // OpenDataHeader sets neither this nor BallastLampPhotometricFactor nor Aperture, so
            // each keeps its earlier value when a file is opened.
            get
            {
                return _fileGenerationInfo;
            }
            set
            {
                SetProperty(ref _fileGenerationInfo, value);
            }
        }

        /// <summary>
        /// ランプとバラストの情報
        /// </summary>
        public double BallastLampPhotometricFactor
        {
            get
            {
                return _ballastLampPhotometricFactor;
            }
            set
            {
                SetProperty(ref _ballastLampPhotometricFactor, value);
            }
        }

        /// <summary>
        /// 器具の定格
        /// </summary>
        public double InputWatts
        {
            get
            {
                return _inputWatts;
            }
            set
            {
                SetProperty(ref _inputWatts, value);
            }
        }

        /// <summary>
        /// ファイルを開く場合にデータ部を登録するメソッド
        /// </summary>
        /// <param name="lines"></param>
        public void OpenDataHeader(List<string> lines)
        {
            string split = " ";

            List<string> datas = new List<string>();

            // Whole lines are taken until at least 13 tokens are collected, so the thirteen values
            // may be split over lines in any way. Extra tokens on the last line taken are kept in
            // datas but never read, and that line is still removed. If the list runs out first,
            // lines[0] throws.
            while (datas.Count < 13)
            {
                // Collapsing double spaces is a single pass; RemoveEmptyEntries is what drops any
                // gaps left over.
                string[] results = lines[0].Replace("  ", " ").Split(split, StringSplitOptions.RemoveEmptyEntries);

                foreach (var result in results)
                {
                    datas.Add(result);
                }

                // The caller's list loses each line taken here, so afterwards it starts at the
                // line after the header values.
                lines.RemoveAt(0);
            }

            // Integers go through int.Parse without a culture argument and must be whole numbers:
            // a token such as 1.0 throws FormatException.
            NumberOfLamps = int.Parse(datas[0]);
            LumensPerLamp = double.Parse(datas[1], CultureInfo.InvariantCulture);
            Multiplier = double.Parse(datas[2], CultureInfo.InvariantCulture);
            NumberOfVerticalAngles = int.Parse(datas[3]);
            NumberOfHorizontalAngles = int.Parse(datas[4]);

            // File codes 1, 2 and 3 map to types C, B and A in that order, so 1 gives
            // PhotometricType.C. Any other code throws ArgumentException after the five values
            // above are stored but before the unit type and sizes are set.
            var photometricType = int.Parse(datas[5]);
            switch (photometricType)
            {
                case 1:
                    PhotometricType = PhotometricType.C;
                    break;
                case 2:
                    PhotometricType = PhotometricType.B;
                    break;
                case 3:
                    PhotometricType = PhotometricType.A;
                    break;
                default:
                    throw new ArgumentException();
            }

            // Unit code 1 is feet and 2 is meters; any other code throws ArgumentException,
            // leaving Width and the later values from the previous file.
            var unitType = int.Parse(datas[6]);
            switch (unitType)
            {
                case 1:
                    UnitType = UnitType.FEET;
                    break;
                case 2:
                    UnitType = UnitType.METER;
                    break;
                default:
                    throw new ArgumentException();
            }

            // Doubles use the invariant culture, so the decimal mark is a point: 0.5 parses as one
            // half on any machine.
            Width = double.Parse(datas[7], CultureInfo.InvariantCulture);
            Length = double.Parse(datas[8], CultureInfo.InvariantCulture);
            Height = double.Parse(datas[9], CultureInfo.InvariantCulture);
            BallastFactor = double.Parse(datas[10], CultureInfo.InvariantCulture);
            // The twelfth token is stored as FutureUse, the slot every writer writes back, and the
            // thirteenth as InputWatts.
            FutureUse = double.Parse(datas[11], CultureInfo.InvariantCulture);
            InputWatts = double.Parse(datas[12], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// データ部を指定された版の書式の文字列に変換します
        /// </summary>
        /// <param name="edition"></param>
        /// <returns></returns>
        public string SaveDataHeader(Edition edition)
        {
            // Returns the empty string for an edition with no case here; otherwise the edition
            // writer builds the header text from this object's properties.
            string saveDataSection = "";

            switch (edition)
            {
                case Edition.LM632019:
                    saveDataSection = Editions.LM632019.SaveDataHeader(this);
                    break;
                case Edition.LM632002:
                    saveDataSection = Editions.LM632002.SaveDataHeader(this);
                    break;
                case Edition.LM631995:
                    saveDataSection = Editions.LM631995.SaveDataHeader(this);
                    break;
                case Edition.LM631991:
                    saveDataSection = Editions.LM631991.SaveDataHeader(this);
                    break;
                case Edition.LM631986:
                    saveDataSection = Editions.LM631986.SaveDataHeader(this);
                    break;
                default:
                    break;
            }

            return saveDataSection;
        }
    }
}
