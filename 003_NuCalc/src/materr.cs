using System;

namespace NuCalc
{
    /// <summary>
    /// Thrown by vect and matrix when operand shapes do not fit; the message names the rule.
    /// </summary>
    [Serializable]
    public class materr : Exception
    {
        public const string SizeUnmatch = "The sizes do not match.";
        public const string ThreeDimensionOnly = "Only three-dimensional vectors are allowed.";

        public materr(string message) : base(message) { }
    }
}
