namespace IESNA
{
    /// <summary>
    /// The value of the TILT= line: no tilt data, a table in the file, or a table in another file.
    /// </summary>
    public enum TiltStatus
    {
        NONE,
        INCLUDE,
        FILE,
    }
}
