/*
 * Wraps the Win32 OpenFileDialog behind IOpenDialog: Filter, Multiselect and FileName pass
 * straight through to the wrapped instance, and ShowDialog returns its nullable result.
 */
using Aglaia.Interfaces;
using Microsoft.Win32;

namespace Aglaia.Dialogs
{
    public class OpenDialog : IOpenDialog
    {
        /// <summary>
        /// The pass-through properties read this instance on every access, so replacing it
        /// redirects all of them.
        /// </summary>
        public OpenFileDialog OpenFileDialog { get; set; } = new OpenFileDialog();
        public string Filter { get => OpenFileDialog.Filter; set => OpenFileDialog.Filter = value; } 
        public bool Multiselect { get => OpenFileDialog.Multiselect; set => OpenFileDialog.Multiselect = value; } 
        public string FileName { get => OpenFileDialog.FileName; set => OpenFileDialog.FileName = value; }
        public bool? ShowDialog() => OpenFileDialog.ShowDialog();
    }
}
