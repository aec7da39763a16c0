// Stand-in for the WPF Toolkit's AutoCompleteBox (System.Windows.Controls.Input.Toolkit, not
// served): an editable ComboBox, which already has the ItemsSource, SelectedItem, Text and
// SelectionChanged the project uses.
namespace System.Windows.Controls
{
    public class AutoCompleteBox : ComboBox
    {
        public AutoCompleteBox()
        {
            IsEditable = true;
        }
    }
}
