// Test-side stand-in for the one WPF member the logic calls, System.Windows.MessageBox:
// it records each text instead of showing it, so the error paths can be checked.
using System.Collections.Generic;

namespace System.Windows
{
    public enum MessageBoxButton { OK, OKCancel, YesNoCancel, YesNo }
    public enum MessageBoxImage { None, Error, Hand, Warning, Information }
    public enum MessageBoxResult { None, OK, Cancel, Yes, No }

    public static class MessageBox
    {
        public static readonly List<string> Textos = new List<string>();

        public static MessageBoxResult Show(string texto)
        {
            Textos.Add(texto);
            return MessageBoxResult.OK;
        }

        public static MessageBoxResult Show(string texto, string titulo, MessageBoxButton botones, MessageBoxImage imagen)
        {
            return Show(texto);
        }
    }
}

// XML_Aeronautico names this namespace and uses nothing from it.
namespace Xceed.Wpf.Toolkit
{
}
