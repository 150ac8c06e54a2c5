/*
 * User control whose grid, image and text block all come from its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace AotfManager
{
    /// <summary>
    /// Interaction logic for TreeViewItemControl.xaml
    /// </summary>

    public partial class TreeViewItemControl : UserControl
    {
        public TreeViewItemControl()
        {
            // Loads that markup; nothing else runs here.
            InitializeComponent();
        }
    }
}
