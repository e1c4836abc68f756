using System;

namespace IESNA.Interfaces
{
    /// <summary>
    /// What LM63 offers its callers: the five sections, the angle checks, the candela lookup,
    /// and opening and saving a file.
    /// </summary>
    public interface ILM63
    {
        EditionSection EditionSection { get; set; }
        Keywords Keywords { get; set; }
        Tilt Tilt { get; set; }
        DataHeader DataHeader { get; set; }
        CandelaData CandelaData { get; set; }

        bool CheckVerticalAngle();
        bool CheckHorizontalAngle();
        double Candela(double horizontalAngle, double verticalAngle, double tiltAngle);
        void Open(string infile);
        void Save(String outfile, String tiltPath);
    }
}
