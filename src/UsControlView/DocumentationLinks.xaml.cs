/*
 * Code-behind for a user control that only loads its XAML content.
 */
using System.Windows.Controls;

namespace LoraDebugTool.UsControlView
{
    public partial class DocumentationLinks : UserControl
    {
        public DocumentationLinks()
        {
            InitializeComponent();
        }
    }
}
