/*
 * Wraps the Win32 SaveFileDialog behind ISaveDialog, passing Filter and FileName through and
 * returning ShowDialog's nullable result.
 */
using Aglaia.Interfaces;
using Microsoft.Win32;

namespace Aglaia.Dialogs
{
    public class SaveDialog : ISaveDialog
    {
        public SaveFileDialog SaveFileDialog { get; set; } = new SaveFileDialog();
        public string Filter { get => SaveFileDialog.Filter; set => SaveFileDialog.Filter = value; }
        public string FileName { get => SaveFileDialog.FileName; set => SaveFileDialog.FileName = value; }
        public bool? ShowDialog() => SaveFileDialog.ShowDialog();
    }
}
