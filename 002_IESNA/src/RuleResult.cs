namespace IESNA
{
    /// <summary>
    /// The outcome of a keyword rule.
    /// </summary>
    public enum RuleResult
    {
        OK,
        NG,
    }
}
