/*
 * Contract for an open-file dialog exposing filter, multiselect and file name settings plus
 * ShowDialog.
 */
using Microsoft.Win32;

// ダイアログ表示のためのインタフェース
namespace Aglaia.Interfaces
{
    public interface IOpenDialog
    {
        OpenFileDialog OpenFileDialog { get; }
        string Filter { get; set; }
        bool Multiselect { get; set; }
        string FileName { get; set; }

        bool? ShowDialog();
    }
}
