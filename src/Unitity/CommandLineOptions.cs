/*
 * Turns the start arguments into a startup page name, a flow direction and a base theme by
 * scanning flag and value pairs from left to right.
 */
using System;
using System.Windows;
using MaterialDesignThemes.Wpf;

namespace LoraDebugTool.Unitity
{
    /// <summary>
    /// Reads the start arguments: --page/-p NAME (a page by its shown name), --flowDirection/-f
    /// LeftToRight|RightToLeft and --theme/-t Inherit|Light|Dark. Missing or unknown values keep the defaults.
    /// </summary>
    public static class CommandLineOptions
    {
        public static (string? StartupPage, FlowDirection FlowDirection, BaseTheme Theme) ParseCommandLine(string[] args)
        {
            string? startupPage = null;
            FlowDirection flowDirection = FlowDirection.LeftToRight;
            BaseTheme theme = BaseTheme.Inherit;

            // The loop stops before the last argument, so a flag with nothing after it is ignored;
            // args[++i] consumes the value. For example, ["-p", "Home", "-t"] sets the page and
            // leaves the theme at Inherit.
            for (int i = 0; i + 1 < args.Length; i++)
            {
                // An unrecognised argument matches no case, so the argument after it is examined
                // as a flag in turn.
                switch (args[i])
                {
                    case "--page":
                    case "-p":
                        // A repeated flag overwrites its earlier value, so the last one wins.
                        startupPage = args[++i];
                        break;
                    case "--flowDirection":
                    case "-f":
                        // Parsing ignores case. A value that fails to parse is still consumed, and
                        // the default stays.
                        if (Enum.TryParse(args[++i], true, out FlowDirection direction))
                        {
                            flowDirection = direction;
                        }
                        break;
                    case "--theme":
                    case "-t":
                        if (Enum.TryParse(args[++i], true, out BaseTheme baseTheme))
                        {
                            theme = baseTheme;
                        }
                        break;
                }
            }

            return (startupPage, flowDirection, theme);
        }
    }
}
