// Stand-in for the Xceed WPF Toolkit's IntegerUpDown (the toolkit is not served here).
// Only the members the program uses: Value, Minimum and Text; typed text is read as an integer.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class IntegerUpDown : TextBox
    {
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(int), typeof(IntegerUpDown), new PropertyMetadata(int.MinValue));

        public int Minimum
        {
            get { return (int)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>The integer in the box, at least Minimum; null when the box is empty or not a number.</summary>
        public int? Value
        {
            get
            {
                int n;
                if (!int.TryParse(Text.Trim(), out n)) return null;
                return n < Minimum ? Minimum : n;
            }
        }
    }
}
