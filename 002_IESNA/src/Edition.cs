namespace IESNA
{
    /// <summary>
    /// The LM-63 editions, oldest first, in the order of EditionSection's tag lines.
    /// </summary>
    public enum Edition
    {
        LM631986,
        LM631991,
        LM631995,
        LM632002,
        LM632019,
    }
}
