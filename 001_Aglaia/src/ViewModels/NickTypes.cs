/*
 * Enumerates five named options: PointOne, PointFive, One, Five and Ten.
 */
namespace Aglaia.ViewModels
{
    public enum NickTypes
    {
        PointOne, PointFive, One, Five, Ten
    }
}
