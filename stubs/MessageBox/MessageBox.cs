// Stand-in for System.Windows.MessageBox, compiled into IESNA's net10.0 build only, where WPF is
// not at hand: Show writes the text to standard error instead of showing a window.
namespace System.Windows
{
    internal enum MessageBoxResult
    {
        OK,
    }

    internal static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            Console.Error.WriteLine(messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}
