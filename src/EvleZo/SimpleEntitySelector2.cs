/*
 * WPF multi-selection control whose markup holds an inner selector; it carries header and label
 * texts and passes expander visibility straight through to that selector.
 */
using ControlLibrary;
using ControlLibrary.SelectionControls;
using MethodicDescriptionLib;
using System.Windows;
using System.Windows.Controls;

namespace EvleZo
{
    /// <summary>
    /// Interaction logic for SimpleEntitySelector2.xaml
    /// </summary>
    public partial class SimpleEntitySelector2 : MultiSelectionControl
    {
        public SimpleEntitySelector2()
        {
            // Loads the markup and assigns the selector field that ExpanderVisibility relies on.
            InitializeComponent();
        }
        /// <summary>
        /// These texts are plain auto-properties, so their setters raise no change notification.
        /// </summary>
        public string EntityNameHeader { get; set; }
        public string EntityParentNameHeader { get; set; }
        public string SelectText { get; set; }
        public string AvailableForSelectionEditText { get; set; }
        public string SelectedEditText { get; set; }
        /// <summary>
        /// Stores nothing itself and reads and writes the inner selector's value directly.
        /// </summary>
        public Visibility ExpanderVisibility 
        { 
            get 
            {
                return selector.ExpanderVisibility;
            }
            set 
            {
                selector.ExpanderVisibility = value;
            }
        }
    }
}
