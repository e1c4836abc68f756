/*
 * Exercises LM63 end to end. Fixture texts are written into a fresh temporary folder and opened,
 * and the tests check the parsed sections. They then edit, save and reopen the output to confirm
 * the round trip. DecimalComma swaps the current culture around a test, and IESNAErrorTests reads
 * the failures that LM63 writes to standard error.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using IESNA;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Writes LM-63 texts with CRLF line ends into a folder of their own.
    /// </summary>
    static class IesFiles
    {
        /// <summary>
        /// Type C in metres: one lamp of 1000 lm, multiplier 1.5, 4 vertical angles (0 to 90) and 5
        /// horizontal planes (0 to 360), with an included tilt table of factors 1, 0.9 and 0.8.
        /// Each candela line is one plane across the vertical angles, so plane 180 at vertical 60
        /// holds 320.
        /// </summary>
        public const string TypeC2002 =
            "IESNA:LM-63-2002\r\n[TEST]T-1\r\n[MANUFAC]ACME\r\nTILT=INCLUDE\r\n1\r\n3\r\n0 45 90\r\n1 0.9 0.8\r\n" +
            "1 1000 1.5 4 5 1 2 0.5 0.6 0.1\r\n0.95 1.1 40\r\n0 30 60 90\r\n0 90 180 270 360\r\n" +
            "100 200 300 400\r\n110 210 310 410\r\n120 220 320 420\r\n130 230 330 430\r\n140 240 340 440\r\n";

        /// <summary>
        /// Type B in feet, multiplier 1, no tilt: vertical angles -90 to 90 by 45 and planes 0, 45
        /// and 90, whose rows hold 1 to 5, 11 to 15 and 21 to 25.
        /// </summary>
        public const string TypeB1995 =
            "IESNA:LM-63-1995\r\nTILT=NONE\r\n1 1000 1 5 3 2 1 0 0 0\r\n1 0 10\r\n-90 -45 0 45 90\r\n0 45 90\r\n" +
            "1 2 3 4 5\r\n11 12 13 14 15\r\n21 22 23 24 25\r\n";

        public static string Write(string name, string text)
        {
            // A fresh GUID folder per call keeps each test's lamp.ies or saved.ies, and any tilt
            // file written beside it, apart from every other test's.
            var folder = Path.Combine(Path.GetTempPath(), "iesna-tests", Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        public static LM63 Open(string text)
        {
            var lm63 = new LM63();
            lm63.Open(Write("lamp.ies", text));
            return lm63;
        }
    }

    /// <summary>
    /// Runs an action under a culture that writes decimals with a comma and groups with a point.
    /// </summary>
    static class DecimalComma
    {
        public static void Run(Action action)
        {
            var original = CultureInfo.CurrentCulture;
            // InvariantCulture is read-only, so its separators can only be changed on a clone;
            // starting from it leaves every other number format invariant.
            var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            CultureInfo.CurrentCulture = comma;
            try
            {
                action();
            }
            finally
            {
                CultureInfo.CurrentCulture = original;
            }
        }
    }

    public class IESNATests
    {
        [Fact]
        public void OpensA2002FileWithKeywordsIncludedTiltHeaderAndCandela()
        {
            var lm63 = IesFiles.Open(IesFiles.TypeC2002);

            Assert.Equal(Edition.LM632002, lm63.EditionSection.SelectedEdition);
            Assert.Equal(2, lm63.Keywords.DataTable.Rows.Count);
            Assert.Equal("MANUFAC", lm63.Keywords.DataTable.Rows[1]["keyword"]);
            Assert.Equal("ACME", lm63.Keywords.DataTable.Rows[1]["value"]);
            Assert.Equal(TiltStatus.INCLUDE, lm63.Tilt.SelectedTiltStatus);
            Assert.Equal(3, lm63.Tilt.NumberOfTiltAngles);
            Assert.Equal(0.9, lm63.Tilt.GetFactor(1));
            var header = lm63.DataHeader;
            Assert.Equal(1000, header.LumensPerLamp);
            Assert.Equal(PhotometricType.C, header.PhotometricType);
            Assert.Equal(UnitType.METER, header.UnitType);
            // 0.6 is the ninth number on the first header line; 1.1 and 40 come from the second
            // line.
            Assert.Equal(0.6, header.Length);
            Assert.Equal(1.1, header.FutureUse);
            Assert.Equal(40, header.InputWatts);
            Assert.Equal(4, lm63.CandelaData.NumberOfVerticalAngles);
            Assert.Equal(270, lm63.CandelaData.GetHorizontalAngle(3));
            // Index [2, 2] is plane 180 at vertical 60, the raw 320 without the 1.5 multiplier.
            Assert.Equal(320, lm63.CandelaData[2, 2]);

            // A keyword line may start with spaces, and free text without brackets is a value.
            var older = IesFiles.Open(IesFiles.TypeC2002.Replace("[TEST]T-1", "  [TEST]T-1\r\nFree text"));
            Assert.Equal("TEST", older.Keywords.DataTable.Rows[0]["keyword"]);
            Assert.Equal("T-1", older.Keywords.DataTable.Rows[0]["value"]);
            // The line without brackets becomes a row with an empty keyword, in its place after
            // TEST.
            Assert.Equal("", older.Keywords.DataTable.Rows[1]["keyword"]);
            Assert.Equal("Free text", older.Keywords.DataTable.Rows[1]["value"]);
            Assert.Equal(1000, older.DataHeader.LumensPerLamp);
        }

        [Fact]
        public void DecimalsAreReadAndWrittenWithAPointUnderACommaCulture()
        {
            DecimalComma.Run(() =>
            {
                // 90.5 and 440.5 put fractions into the last vertical angle and the last candela
                // value; the checks below hold only if the point is read as a decimal point under
                // the comma culture.
                var lm63 = IesFiles.Open(IesFiles.TypeC2002.Replace("0 30 60 90", "0 30 60 90.5").Replace("440", "440.5"));
                Assert.Equal(0.9, lm63.Tilt.GetFactor(1));
                Assert.Equal(1.5, lm63.DataHeader.Multiplier);
                Assert.Equal(0.95, lm63.DataHeader.BallastFactor);
                Assert.Equal(90.5, lm63.CandelaData.GetVerticalAngle(3));
                Assert.Equal(440.5, lm63.CandelaData[4, 3]);

                var outfile = IesFiles.Write("saved.ies", "");
                // The tilt stays INCLUDE, so its table is written into the IES file itself, as the
                // 1 0.9 0.8 line shows.
                lm63.Save(outfile, null);
                var lines = File.ReadAllLines(outfile);
                // Whole-line matches show that every number went out with a point, not the
                // culture's comma.
                Assert.Contains("1 0.9 0.8", lines);
                Assert.Contains("1 1000 1.5 4 5 1 2 0.5 0.6 0.1", lines);
                Assert.Contains("0.95 1.1 40", lines);
                Assert.Contains("0 30 60 90.5", lines);
                Assert.Contains("140 240 340 440.5", lines);
            });
        }

        [Fact]
        public void TiltFileIsReadBesideTheIesFileAndWrittenOnSave()
        {
            // The TILT= line now names lamp.tlt and the four tilt lines are cut, so the header
            // follows it directly.
            var path = IesFiles.Write("lamp.ies", IesFiles.TypeC2002.Replace("TILT=INCLUDE", "TILT=lamp.tlt").Replace("1\r\n3\r\n0 45 90\r\n1 0.9 0.8\r\n", ""));
            // Geometry 2 differs from the fixture's 1, so the check below proves the values came
            // from this file.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(path)!, "lamp.tlt"), "2\r\n3\r\n0 45 90\r\n1 0.9 0.8\r\n");
            var lm63 = new LM63();
            lm63.Open(path);

            Assert.Equal(TiltStatus.FILE, lm63.Tilt.SelectedTiltStatus);
            Assert.Equal("lamp.tlt", lm63.Tilt.FilePath);
            Assert.Equal(2, lm63.Tilt.LampToLuminaireGeometry);
            Assert.Equal(0.8, lm63.Tilt.GetFactor(2));
            Assert.Equal(1000, lm63.DataHeader.LumensPerLamp);

            var outfile = Path.Combine(Path.GetDirectoryName(path)!, "saved.ies");
            var tiltOut = Path.Combine(Path.GetDirectoryName(path)!, "saved.tlt");
            // The table goes to saved.tlt while the IES file still records lamp.tlt; the reopen
            // below reads tiltOut.
            lm63.Save(outfile, tiltOut);

            Assert.Contains("TILT=lamp.tlt", File.ReadAllLines(outfile));
            var tilt = new Tilt();
            tilt.Open(tiltOut);
            Assert.Equal(2, tilt.LampToLuminaireGeometry);
            Assert.Equal(3, tilt.NumberOfTiltAngles);
            Assert.Equal(0.8, tilt.GetFactor(2));
        }

        [Fact]
        public void TiltTableEditsAreSavedToATiltFileAndReopened()
        {
            var lm63 = IesFiles.Open(IesFiles.TypeC2002);
            lm63.Tilt.Add(135, 0.7);
            // Row 0 of AnglesView is angle 0, so after adding 135 the table holds 45, 90 and 135.
            lm63.Tilt.Remove(lm63.Tilt.AnglesView[0].Row);
            var tiltFile = IesFiles.Write("lamp.tlt", "");

            lm63.Tilt.Save(Edition.LM631986, tiltFile);

            var tilt = new Tilt();
            tilt.Open(tiltFile);
            Assert.Equal(3, tilt.NumberOfTiltAngles);
            Assert.Equal(45, tilt.GetAngle(0));
            Assert.Equal(135, tilt.GetAngle(2));
            Assert.Equal(0.7, tilt.GetFactor(2));
        }

        /// <summary>
        /// Each edition with its first line and its longest permitted line: 130 characters up to
        /// 1995, 256 from 2002.
        /// </summary>
        [Theory]
        [InlineData(Edition.LM631986, "IES", 130)]
        [InlineData(Edition.LM631991, "IESNA:LM-63-1991", 130)]
        [InlineData(Edition.LM631995, "IESNA:LM-63-1995", 130)]
        [InlineData(Edition.LM632002, "IESNA:LM-63-2002", 256)]
        [InlineData(Edition.LM632019, "IESNA:LM-63-2019", 256)]
        public void SavesEachEditionAndReopens(Edition edition, string tagLine, int lineLimit)
        {
            // 91 vertical angles make the angle and candela lines longer than either limit.
            var angles = string.Join(" ", Enumerable.Range(0, 91));
            var values = string.Join(" ", Enumerable.Range(0, 91).Select(i => 1000 + i));
            // Keeps the fixture up to the header and swaps in 91 vertical angles, the two planes 0
            // and 90, and candela values 1000 to 1090 for each plane.
            var lm63 = IesFiles.Open(IesFiles.TypeC2002[..IesFiles.TypeC2002.IndexOf("1 1000")] +
                "1 1000 1.5 91 2 1 2 0.5 0.6 0.1\r\n0.95 1.1 40\r\n" + angles + "\r\n0 90\r\n" + values + "\r\n" + values + "\r\n");
            lm63.EditionSection.SelectedEdition = edition;
            var outfile = IesFiles.Write("saved.ies", "");

            lm63.Save(outfile, null);

            var lines = File.ReadAllLines(outfile);
            Assert.Equal(tagLine, lines[0]);
            Assert.Equal(edition != Edition.LM631986, lines.Contains("[MANUFAC]ACME"));
            // No line passes the limit, so the long angle and candela lines were split.
            Assert.All(lines, line => Assert.True(line.Length <= lineLimit, line));
            // The bound is 130 - (256 - limit): 4 for a limit of 130, which any long line passes,
            // and 130 for a limit of 256, so the later editions must write some line longer than
            // 130.
            Assert.Contains(lines, line => line.Length > 130 - (256 - lineLimit));
            var tilt = Array.IndexOf(lines, "TILT=INCLUDE");
            Assert.Equal(new[] { "1", "3", "0 45 90", "1 0.9 0.8" }, lines[(tilt + 1)..(tilt + 5)]);
            Assert.Equal("1 1000 1.5 91 2 1 2 0.5 0.6 0.1", lines[tilt + 5]);
            Assert.Equal("0.95 1.1 40", lines[tilt + 6]);

            var reopened = new LM63();
            reopened.Open(outfile);
            Assert.Equal(edition, reopened.EditionSection.SelectedEdition);
            Assert.Equal(1.1, reopened.DataHeader.FutureUse);
            Assert.Equal(3, reopened.Tilt.NumberOfTiltAngles);
            Assert.Equal(91, reopened.CandelaData.NumberOfVerticalAngles);
            Assert.Equal(90, reopened.CandelaData.GetHorizontalAngle(1));
            // Plane 90 at the last vertical index, 90, holds 1090, showing that the split lines
            // were read back in order.
            Assert.Equal(1090, reopened.CandelaData[1, 90]);
        }

        [Fact]
        public void CandelaOfTypeCMirrorsStepsAndAppliesTiltAndMultiplier()
        {
            // Each expected value is a table value times 1.5: (100, 45) reads 210 and gives 315,
            // and (10, -30) reads 220 at plane 180 and gives 330.
            var lm63 = IesFiles.Open(IesFiles.TypeC2002);

            // multiplier 1.5
            Assert.Equal(150, lm63.Candela(0, 0, 0));
            // 100 steps down to the 90 plane and 45 to the 30 column.
            Assert.Equal(315, lm63.Candela(100, 45, 0));
            // vertical -30 at horizontal 10 reads vertical 30 at horizontal 190.
            Assert.Equal(330, lm63.Candela(10, -30, 0));
            // tilt 50 steps down to the factor at 45, and 90 takes the last factor.
            Assert.Equal(135, lm63.Candela(0, 0, 50), 9);
            // 100 × 1.5 × 0.8 = 120, just as the 135 above is 100 × 1.5 × 0.9.
            Assert.Equal(120, lm63.Candela(0, 0, 90), 9);
        }

        [Fact]
        public void CandelaOfSymmetricTypeCTablesMirrorsThePlanesBeyondTheLast()
        {
            // Quadrant symmetry: planes 0, 45 and 90 hold 700, 600 and 500 at every vertical angle.
            var quadrant = IesFiles.Open("IESNA:LM-63-2002\r\nTILT=NONE\r\n1 1000 1 3 3 1 2 0 0 0\r\n1 0 10\r\n0 45 90\r\n0 45 90\r\n" +
                "700 700 700\r\n600 600 600\r\n500 500 500\r\n");
            Assert.Equal(500, quadrant.Candela(90, 45, 0));
            // 100 mirrors to 80 about plane 90 and steps down to plane 45.
            Assert.Equal(600, quadrant.Candela(100, 45, 0));
            // 170 mirrors to 10 and steps down to plane 0.
            Assert.Equal(700, quadrant.Candela(170, 45, 0));
            // 225 lies 45 past 180 and reads as plane 45.
            Assert.Equal(600, quadrant.Candela(225, 45, 0));
            Assert.Equal(500, quadrant.Candela(270, 45, 0));
            // -30 reads as 30, which steps down to plane 0.
            Assert.Equal(700, quadrant.Candela(-30, 45, 0));
            // Vertical -45 at plane 90 reads plane 270, the mirror of 90.
            Assert.Equal(500, quadrant.Candela(90, -45, 0));

            // Bilateral symmetry: planes 0, 90 and 180 hold 50, 60 and 70, multiplier 2.
            var bilateral = IesFiles.Open("IESNA:LM-63-2002\r\nTILT=NONE\r\n1 1000 2 2 3 1 2 0 0 0\r\n1 0 10\r\n0 90\r\n0 90 180\r\n" +
                "50 50\r\n60 60\r\n70 70\r\n");
            // 200 reads as 160 and steps down to plane 90: 60 × 2 = 120.
            Assert.Equal(120, bilateral.Candela(200, 90, 0));
            // -30 reads as 30 and steps down to plane 0: 50 × 2 = 100.
            Assert.Equal(100, bilateral.Candela(-30, 90, 0));
            // A negative vertical angle reads the opposite plane: 180, and 190 as 170.
            Assert.Equal(140, bilateral.Candela(0, -90, 0));
            Assert.Equal(120, bilateral.Candela(10, -90, 0));
        }

        [Fact]
        public void CandelaOfTypeBReadsTheRequestedPlaneAndAngle()
        {
            var lm63 = IesFiles.Open(IesFiles.TypeB1995);

            Assert.Equal(PhotometricType.B, lm63.DataHeader.PhotometricType);
            // Plane 45 is the row 11 to 15, and vertical 45 is its fourth column, 14.
            Assert.Equal(14, lm63.Candela(45, 45, 0));
            // The horizontal table starts at 0, so -45 reads its mirror.
            Assert.Equal(14, lm63.Candela(-45, 45, 0));
            // The vertical table starts at -90: 0 and -90 are looked up, not mirrored.
            Assert.Equal(3, lm63.Candela(0, 0, 0));
            // Plane 90 is the row 21 to 25, and vertical -90 is its first column.
            Assert.Equal(21, lm63.Candela(90, -90, 0));
        }

        [Fact]
        public void AngleChecksFollowThePhotometricType()
        {
            var typeC = IesFiles.Open(IesFiles.TypeC2002);
            var typeB = IesFiles.Open(IesFiles.TypeB1995);

            Assert.True(typeC.CheckVerticalAngle());
            Assert.True(typeC.CheckHorizontalAngle());
            Assert.True(typeB.CheckVerticalAngle());
            Assert.True(typeB.CheckHorizontalAngle());

            // Each table gets one angle that its type does not accept where it falls: plane 400
            // and a last vertical angle of 120 for type C, plane 120 and vertical -100 for type B.
            typeC.CandelaData.AddHorizontalAngle(400);
            typeC.CandelaData.AddVerticalAngle(120);
            typeB.CandelaData.AddHorizontalAngle(120);
            typeB.CandelaData.AddVerticalAngle(-100);
            Assert.False(typeC.CheckVerticalAngle());
            Assert.False(typeC.CheckHorizontalAngle());
            Assert.False(typeB.CheckVerticalAngle());
            Assert.False(typeB.CheckHorizontalAngle());
        }

        [Fact]
        public void ReservedKeywordsAndTiltStatusesFollowTheEdition()
        {
            var lm63 = new LM63();
            // A new LM63 starts at 2019: only its keyword list adds FILEGENINFO, and only its tilt
            // statuses drop FILE.
            Assert.Contains("FILEGENINFO", lm63.Keywords.ReservedKeywords);
            Assert.DoesNotContain(TiltStatus.FILE, lm63.Tilt.TiltStatuses);

            lm63.EditionSection.SelectedEdition = Edition.LM631991;
            Assert.Contains("DATE", lm63.Keywords.ReservedKeywords);
            Assert.DoesNotContain("OTHER", lm63.Keywords.ReservedKeywords);
            Assert.Contains(TiltStatus.FILE, lm63.Tilt.TiltStatuses);

            lm63.EditionSection.SelectedEdition = Edition.LM631995;
            Assert.Contains("OTHER", lm63.Keywords.ReservedKeywords);

            lm63.EditionSection.SelectedEdition = Edition.LM632002;
            // 2002 uses the 1986 keyword list, which holds TESTLAB and lacks the 2019 addition.
            Assert.Contains("TESTLAB", lm63.Keywords.ReservedKeywords);
            Assert.DoesNotContain("FILEGENINFO", lm63.Keywords.ReservedKeywords);
        }

        [Fact]
        public void AddedAnglesKeepTheirOrderAndTheSavedCountsFollow()
        {
            var lm63 = IesFiles.Open(IesFiles.TypeC2002);
            var candela = lm63.CandelaData;

            candela.AddVerticalAngle(-10);
            candela.AddVerticalAngle(45);
            candela.AddHorizontalAngle(45);
            // Index 4, after 45 was added, is plane 270.
            candela.RemoveAtHorizontalAngle(4);
            candela.AddVerticalAngle(75);
            // Index 5 is the 75 just added, so only -10 and 45 remain as new vertical angles.
            candela.RemoveAtVerticalAngle(5);

            Assert.Equal(new double[] { -10, 0, 30, 45, 60, 90 }, Enumerable.Range(0, candela.NumberOfVerticalAngles).Select(candela.GetVerticalAngle));
            Assert.Equal(new double[] { 0, 45, 90, 180, 360 }, Enumerable.Range(0, candela.NumberOfHorizontalAngles).Select(candela.GetHorizontalAngle));
            // New cells start at 0, and old values move with their angles: [2, 5] is plane 90 at
            // vertical 90, which holds 410.
            Assert.Equal(0, candela[0, 0]);
            Assert.Equal(100, candela[0, 1]);
            Assert.Equal(0, candela[1, 1]);
            Assert.Equal(410, candela[2, 5]);

            var outfile = IesFiles.Write("saved.ies", "");
            lm63.Save(outfile, null);

            var reopened = new LM63();
            reopened.Open(outfile);
            // The saved counts come from the edited tables, 6 and 5, not from the file's original
            // 4 and 5.
            Assert.Equal(6, reopened.DataHeader.NumberOfVerticalAngles);
            Assert.Equal(5, reopened.DataHeader.NumberOfHorizontalAngles);
            Assert.Equal(360, reopened.CandelaData.GetHorizontalAngle(4));
            Assert.Equal(440, reopened.CandelaData[4, 5]);
        }
    }

    /// <summary>
    /// LM63 shows failures rather than throwing; off Windows they go to standard error. The class
    /// runs its tests one at a time, so each sees only its own messages.
    /// </summary>
    public class IESNAErrorTests
    {
        /// <summary>
        /// SetError replaces the process-wide writer, so output from anywhere during the action is
        /// caught; the finally block restores it even if the action throws.
        /// </summary>
        static string ErrorsOf(Action action)
        {
            var original = Console.Error;
            var errors = new StringWriter();
            Console.SetError(errors);
            try
            {
                action();
            }
            finally
            {
                Console.SetError(original);
            }
            return errors.ToString();
        }

        [Fact]
        public void AFileWithoutAnEditionLineIsRefused()
        {
            var lm63 = new LM63();
            var errors = ErrorsOf(() => lm63.Open(IesFiles.Write("lamp.ies", IesFiles.TypeC2002.Replace("IESNA:LM-63-2002\r\n", ""))));

            Assert.Contains(nameof(IESNA.Exceptions.NotIESNAFile), errors);
            Assert.Equal(0, lm63.Keywords.DataTable.Rows.Count);
        }

        [Fact]
        public void AKeywordOverEighteenCharactersIsRefusedOnSave()
        {
            var lm63 = IesFiles.Open(IesFiles.TypeC2002);
            var outfile = IesFiles.Write("saved.ies", "");

            // Eighteen characters still saves silently; nineteen is the first length refused.
            lm63.Keywords.Add(new string('K', 18), "fits");
            Assert.Equal("", ErrorsOf(() => lm63.Save(outfile, null)));

            var saved = File.ReadAllText(outfile);
            lm63.Keywords.Add(new string('K', 19), "too long");
            Assert.Contains(nameof(IESNA.Exceptions.KeywordLengthTooLong), ErrorsOf(() => lm63.Save(outfile, null)));
            // The refused save leaves the file as the last save wrote it.
            Assert.Equal(saved, File.ReadAllText(outfile));
        }
    }
}
