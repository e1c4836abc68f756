/*
 * Contract for a save-file dialog exposing filter and file name plus ShowDialog.
 */
using Microsoft.Win32;

namespace Aglaia.Interfaces
{
    public interface ISaveDialog
    {
        SaveFileDialog SaveFileDialog { get; }
        string Filter { get; set; }
        string FileName { get; set; }

        bool? ShowDialog();
    }
}
