// Stand-in for the maker's MultiSelectionFullView: only the expander whose visibility
// SimpleEntitySelector2 passes through.
using System.Windows;
using System.Windows.Controls;

namespace ControlLibrary.SelectionControls
{
    public class MultiSelectionFullView : UserControl
    {
        private readonly Expander expander = new Expander();

        public MultiSelectionFullView()
        {
            this.Content = this.expander;
        }

        public Visibility ExpanderVisibility
        {
            get { return this.expander.Visibility; }
            set { this.expander.Visibility = value; }
        }
    }
}
