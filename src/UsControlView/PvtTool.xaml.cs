/*
 * Builds the PVT page's view model before the view is loaded, keeps it in a static field, and
 * makes it the page's data context.
 */
using LoraDebugTool.Domain;
using System.Windows.Controls;

namespace LoraDebugTool.UsControlView
{
    /// <summary>
    /// PvtTool.xaml 的交互逻辑
    /// </summary>
    public partial class PvtTool : UserControl
    {
        /// <summary>
        /// Each new PvtTool replaces this value.
        /// </summary>
        public static PvtToolViewModel CurrPvtMainViewModel;

        public PvtTool()
        {
            CurrPvtMainViewModel = new PvtToolViewModel(this);
            this.DataContext = CurrPvtMainViewModel;
            InitializeComponent();
        }
    }
}
