#region

using System.Windows;

#endregion

namespace App_Escritorio
{
    /// <summary>
    ///     Lógica de interacción para App.xaml
    /// </summary>
    public partial class App
    {
    }
}
