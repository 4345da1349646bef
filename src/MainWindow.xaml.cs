/*
 * Sets up the main window: loads a language dictionary matched to the current culture, builds the
 * view model with the snackbar queue and App's startup page, and exposes the snackbar statically.
 * Releasing a click on a menu item closes the three shared serial ports, resets the selected
 * page's IsSaveComplete flag and clears the open-port status dictionary.
 */
using LoraDebugTool.Domain;
using LoraDebugTool.UsControlView;
using MaterialDesignThemes.Wpf;
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace LoraDebugTool
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Reassigned to MainSnackbar in the constructor so other classes can post messages without
        /// a window reference.
        /// </summary>
        public static Snackbar Snackbar = new Snackbar();
        bool IsMaximized = false;

        public MainWindow()
        {
            InitializeComponent();
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string culture = Thread.CurrentThread.CurrentCulture.Name;
            // A file named for the culture, e.g. Lang\de-DE.xaml, wins; otherwise any culture
            // except zh-CN falls back to En.xaml, and zh-CN keeps the current dictionaries.
            if (File.Exists(baseDir + "\\Lang\\" + culture + ".xaml"))
                LangSwitcher(baseDir + "\\Lang\\" + culture + ".xaml");
            else if(!IsChineseSimple())
                LangSwitcher(baseDir + "\\Lang\\En.xaml");

            App app = (App)Application.Current;

            // Needs InitializeComponent to have run first, because MainSnackbar is assigned during
            // it.
            DataContext = new MainWindowViewModel(this, this.MainSnackbar.MessageQueue, app.StartupPage);
            Snackbar = MainSnackbar;
        }

        /// <summary>
        /// The walk up from the captured element returns early when a scrollbar holds capture, so
        /// scrolling the list does not close ports or reset state.
        /// </summary>
        private void UIElement_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            int SelectedItemIndex = ((ListBox)sender).SelectedIndex;
            for (DependencyObject visual = Mouse.Captured as DependencyObject;
                visual != null;
                visual = VisualTreeHelper.GetParent(visual))
            {
                if (visual is ScrollBar) return;
            }

            // 左侧菜单栏恢复未选择状态
            MenuToggleButton.IsChecked = false;

            // 关闭所有串口
            MainWindowViewModel.HomeserialPortHelper.CloseSerialPort();
            MainWindowViewModel.PvtToolserialPortHelper.CloseSerialPort();
            MainWindowViewModel.TransserialPortHelper.CloseSerialPort();

            //切窗口后将所选配置界面的IsSaveComplete状态变量置false
            switch (SelectedItemIndex)
            {
                // Indexes 0, 1 and 2 are the home, PvtTool and transparent pages; other indexes
                // reset no flag.
                case 0:
                    HomeControl.CurrHomeViewModel.IsSaveComplete = false;
                    break;
                case 1:
                    PvtTool.CurrPvtMainViewModel.IsSaveComplete = false;
                    break;
                case 2:
                    TransparentMode.transparentViewModel.IsSaveComplete = false;
                    break;
            }
            MainWindowViewModel.OpenPortStatueDic.Clear();  //状态重置
        }

        /// <summary>
        /// Non-string or null parameters are ignored; clipboard exceptions are traced rather than
        /// propagated.
        /// </summary>
        private void OnCopy(object sender, ExecutedRoutedEventArgs e)
        {
            string str = e.Parameter as string;
            if (str != null)
            {
                try
                {
                    System.Windows.Clipboard.SetDataObject(str);
                }
                catch (Exception exp)
                {
                    Trace.WriteLine(exp.ToString());
                }
            }
        }

        /// <summary>
        /// Runs when the hosted element's DataContext changes, so the new content starts at the
        /// top.
        /// </summary>
        private void OnSelectedItemChanged(object sender, DependencyPropertyChangedEventArgs e) => MainScrollViewer.ScrollToHome();

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// On ClickCount 2 the state flips based on IsMaximized, not on WindowState.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) 
        {
            if (e.ClickCount == 2)
            {
                //当检测到窗口没有最大化时，设置其最大化
                if (IsMaximized == true)
                {
                    //将窗口状态设置为正常状态
                    this.WindowState = System.Windows.WindowState.Normal;
                    IsMaximized = false;
                }
                else
                {
                    this.WindowState = System.Windows.WindowState.Maximized;
                    IsMaximized = true;
                }
            }
           
        }

        #region 语言包切换

        //判断区域名为中文则为程序为中文语言
        public static bool IsChineseSimple()
        {
            // Exact match only: zh-TW or zh give false.
            if (Thread.CurrentThread.CurrentCulture.Name == "zh-CN")
                return true;
            else
                return false;
        }
        /// <summary>
        /// Replaces the last merged dictionary, so the language dictionary must stay last in the
        /// application's list.
        /// </summary>
        public void LangSwitcher(string name)
        {
            int ListCount = Application.Current.Resources.MergedDictionaries.Count;
            // Setting Source loads the file at once, so a bad path fails before anything is
            // removed.
            ResourceDictionary res = new ResourceDictionary();

            //name为语言配置项的路径及文件名
            res.Source = new Uri(name, UriKind.Absolute);
            //移除最后一个语言状态
            Application.Current.Resources.MergedDictionaries.RemoveAt(ListCount - 1);
            //添加一个新的语言状态
            Application.Current.Resources.MergedDictionaries.Add(res);
        }
        #endregion

        private void Window_Closed(object sender, EventArgs e)
        {
            Close();
        }
    }
}
