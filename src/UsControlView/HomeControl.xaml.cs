/*
 * Each construction builds a HomeViewModel for this control, sets it as DataContext before loading
 * the XAML, and overwrites the static field MainWindow uses to reset IsSaveComplete.
 */
using LoraDebugTool.Domain;
using System.Windows.Controls;

namespace LoraDebugTool.UsControlView
{
    /// <summary>
    /// HomeControl.xaml 的交互逻辑
    /// </summary>
    public partial class HomeControl : System.Windows.Controls.UserControl
    {
        public static LoraDebugTool.Domain.HomeViewModel CurrHomeViewModel;

        public HomeControl()
        {
            CurrHomeViewModel = new LoraDebugTool.Domain.HomeViewModel(this);
            this.DataContext = CurrHomeViewModel;
            InitializeComponent();
        }
    }
}
