using System;
using System.IO;
using IESNA;

// Opens the IES file named first, prints its sections and saves it to the second path in the
// edition named third (LM631986, LM631991, LM631995, LM632002 or LM632019).
if (args.Length < 3)
{
    Console.Error.WriteLine("usage: Example <in.ies> <out.ies> <edition>");
    return 1;
}
string infile = Path.GetFullPath(args[0]);
string outfile = Path.GetFullPath(args[1]);
var lm63 = new LM63();
lm63.Open(infile);

Console.WriteLine("Edition: " + lm63.EditionSection.SelectedEdition);
foreach (System.Data.DataRow row in lm63.Keywords.DataTable.Rows)
{
    Console.WriteLine("[" + row["keyword"] + "] " + row["value"]);
}
Console.WriteLine("TILT: " + lm63.Tilt.SelectedTiltStatus + " " + lm63.Tilt.FilePath);
for (int i = 0; i < lm63.Tilt.NumberOfTiltAngles; i++)
{
    Console.WriteLine("  tilt " + lm63.Tilt.GetAngle(i) + ": " + lm63.Tilt.GetFactor(i));
}
var header = lm63.DataHeader;
Console.WriteLine("Lamps " + header.NumberOfLamps + ", lumens per lamp " + header.LumensPerLamp + ", multiplier " + header.Multiplier);
Console.WriteLine("Type " + header.PhotometricType + ", units " + header.UnitType + ", width " + header.Width + ", length " + header.Length + ", height " + header.Height);
Console.WriteLine("Ballast factor " + header.BallastFactor + ", future use " + header.FutureUse + ", input watts " + header.InputWatts);

var candela = lm63.CandelaData;
Console.WriteLine("Angles: " + candela.NumberOfVerticalAngles + " vertical, " + candela.NumberOfHorizontalAngles + " horizontal");
Console.Write("H \\ V");
for (int v = 0; v < candela.NumberOfVerticalAngles; v++)
{
    Console.Write("\t" + candela.GetVerticalAngle(v));
}
Console.WriteLine();
for (int h = 0; h < candela.NumberOfHorizontalAngles; h++)
{
    Console.Write(candela.GetHorizontalAngle(h));
    for (int v = 0; v < candela.NumberOfVerticalAngles; v++)
    {
        Console.Write("\t" + candela[h, v]);
    }
    Console.WriteLine();
}

// A tilt file is written beside the saved file, under the name the IES file records.
lm63.EditionSection.SelectedEdition = Enum.Parse<Edition>(args[2]);
string tiltPath = lm63.Tilt.SelectedTiltStatus == TiltStatus.FILE ? Path.Combine(Path.GetDirectoryName(outfile)!, lm63.Tilt.FilePath) : null;
lm63.Save(outfile, tiltPath);
Console.WriteLine("Saved " + outfile + " as " + lm63.EditionSection.SelectedEdition);
return 0;
