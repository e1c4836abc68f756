namespace IESNA
{
    /// <summary>
    /// In the order of their file codes: C = 1, B = 2, A = 3.
    /// </summary>
    public enum PhotometricType
    {
        C,
        B,
        A,
    }
}
