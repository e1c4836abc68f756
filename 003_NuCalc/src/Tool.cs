/*
 * Reads a comma-separated text file into an array of vect, one vector per data line, with every
 * field parsed as a real number. Also adds a format-string ToString extension for Complex.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;
using System.IO;

namespace NuCalc
{
    public static class Tool
    {
        public static vect[] ReadCSV(string infile)
        {
            using var sr = new StreamReader(infile);
            var ret = new List<vect>();
            while (!sr.EndOfStream)
            {
                // Spaces are removed before the comment check, so a line such as " # note" is also
                // skipped.
                string line = sr.ReadLine().Replace(" ", "");
                if (line.StartsWith("#")) continue;
                // Empty fields are dropped, so "1,,2" gives a two-element vector and a blank line
                // gives none and is skipped.
                var strs = line.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                if (strs.Length >= 1)
                {
                    var vc = new vect(strs.Length);
                    for (int i = 0; i < strs.Length; ++i)
                    {
                        // The invariant culture makes "1.5" parse with a dot whatever the machine
                        // locale is.
                        vc[i] = double.Parse(strs[i], CultureInfo.InvariantCulture);
                    }
                    ret.Add(vc);
                }
            }
            return ret.ToArray();
        }
    }

    public static class ComplexEx
    {
        public static string ToString(this Complex c, string str)
        {
            // This binds to Complex's own instance ToString(string), because instance methods take
            // precedence over extension methods.
            return c.ToString(str);
        }
    }

}
