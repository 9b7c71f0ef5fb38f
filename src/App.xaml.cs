using System.Windows;

namespace App_Escritorio
{
    /// <summary>
    ///     Lógica de interacción para App.xaml
    /// </summary>
    public partial class App
    {
    }
}
