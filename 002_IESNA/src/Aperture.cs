namespace IESNA
{
    /// <summary>
    /// The type of DataHeader.Aperture; no file field reads or writes it.
    /// </summary>
    public class Aperture
    {
    }
}
