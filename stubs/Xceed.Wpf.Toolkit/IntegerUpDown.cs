// Stand-in for the Xceed WPF Toolkit's IntegerUpDown (the toolkit is not served here).
// Only the members the program uses: Value, Minimum, Maximum and Text. The Up and Down
// keys and the mouse wheel step the value by one; typed text is read as an integer.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class IntegerUpDown : TextBox
    {
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(int), typeof(IntegerUpDown), new PropertyMetadata(int.MinValue));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(int), typeof(IntegerUpDown), new PropertyMetadata(int.MaxValue));

        public int Minimum
        {
            get { return (int)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public int Maximum
        {
            get { return (int)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>The integer in the box, held to Minimum..Maximum; null when the box is empty or not a number.</summary>
        public int? Value
        {
            get
            {
                int n;
                if (!int.TryParse(Text.Trim(), out n)) return null;
                return n < Minimum ? Minimum : n > Maximum ? Maximum : n;
            }
            set { Text = value.HasValue ? value.Value.ToString() : string.Empty; }
        }

        private void Paso(int delta)
        {
            var actual = Value ?? (Minimum > 0 ? Minimum : 0) - delta;
            if ((delta > 0 && actual < Maximum) || (delta < 0 && actual > Minimum)) Value = actual + delta;
            else Value = actual;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                Paso(e.Key == Key.Up ? 1 : -1);
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            Paso(e.Delta > 0 ? 1 : -1);
            e.Handled = true;
            base.OnMouseWheel(e);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            if (Text.Length != 0) Value = Value;
            base.OnLostFocus(e);
        }
    }
}
