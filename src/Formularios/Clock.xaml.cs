/*
 * Creates the window and loads its XAML-defined layout on construction.
 */
namespace App_Escritorio.Formularios {
    
    
    public partial class Clock : System.Windows.Window {
        
        public Clock() {
            InitializeComponent();
        }
    }
}
