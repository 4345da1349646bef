using LoraDebugTool.Domain;
using System.Windows.Controls;

namespace LoraDebugTool.UsControlView
{
    /// <summary>
    /// TransparentMode.xaml 的交互逻辑
    /// </summary>
    public partial class TransparentMode : UserControl
    {
        /// <summary>
        /// Holds the latest instance's view model. MainWindow resets IsSaveComplete through it.
        /// </summary>
        public static TransparentViewModel transparentViewModel;

        public TransparentMode()
        {
            // The view model looks up membersDataGrid and CollectionListBox, so the view is loaded first.
            InitializeComponent();
            transparentViewModel = new TransparentViewModel(this);
            this.DataContext = transparentViewModel;
        }
    }
}
