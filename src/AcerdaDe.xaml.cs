namespace App_Escritorio
{
    /// <summary>
    ///     Ayuda > Acerca de: program name and version.
    /// </summary>
    public partial class AcerdaDe
    {
        public AcerdaDe()
        {
            InitializeComponent();
        }
    }
}
