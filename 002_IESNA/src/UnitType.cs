namespace IESNA
{
    /// <summary>
    /// In the order of their file codes: feet = 1, meters = 2.
    /// </summary>
    public enum UnitType
    {
        FEET,
        METER,
    }
}
