/*
 * Parses the command-line arguments once at startup into a startup page, flow direction and theme,
 * then initializes XamlDisplay.
 */
using System.Windows;
using ShowMeTheXAML;
using MaterialDesignThemes.Wpf;
using static LoraDebugTool.Unitity.CommandLineOptions;

namespace LoraDebugTool
{
    public partial class App : Application
    {
        /// <summary>
        /// MainWindow's constructor reads this and passes it to its view model.
        /// </summary>
        internal string StartupPage { get; set; }
        internal FlowDirection InitialFlowDirection { get; set; }
        internal BaseTheme InitialTheme { get; set; }
        protected override void OnStartup(StartupEventArgs e)
        {
            (StartupPage, InitialFlowDirection, InitialTheme) = ParseCommandLine(e.Args);

            XamlDisplay.Init();

            base.OnStartup(e);
        }
    }
}
