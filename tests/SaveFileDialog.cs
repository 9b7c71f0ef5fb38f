// Test-side stand-in for the other WPF member Pdfs.cs calls, Microsoft.Win32.SaveFileDialog:
// it answers the path the test sets, or a cancel when none is set.
namespace Microsoft.Win32
{
    public class SaveFileDialog
    {
        public static string Ruta;

        public string FileName { get; set; }
        public string DefaultExt { get; set; }
        public string Filter { get; set; }

        public bool? ShowDialog()
        {
            if (Ruta == null) return false;
            FileName = Ruta;
            return true;
        }
    }
}

// Pdfs.cs names this namespace and uses nothing from it.
namespace System.Windows.Controls
{
}
