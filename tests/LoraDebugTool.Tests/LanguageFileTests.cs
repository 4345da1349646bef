using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LoraDebugTool.Domain;
using Xunit;

namespace LoraDebugTool.Tests
{
    /// <summary>
    /// The language files as the program loads them from its Lang folder.
    /// </summary>
    public class LanguageFileTests
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static Dictionary<string, string> Load(string file) =>
            XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Lang", file)).Root!.Elements()
                .ToDictionary(e => (string)e.Attribute(Xaml + "Key")!, e => e.Value);

        [Fact]
        public void Both_files_hold_the_same_keys()
        {
            Assert.Equal(Load("En.xaml").Keys.OrderBy(k => k, StringComparer.Ordinal),
                Load("zh-CN.xaml").Keys.OrderBy(k => k, StringComparer.Ordinal));
        }

        /// <summary>
        /// The main window and the port watch loop take index 1 for the PVT page and 2 for the
        /// firmware page, and LoadItem sorts the pages after the first by their shown names.
        /// </summary>
        [Theory]
        [InlineData("En.xaml", "en")]
        [InlineData("zh-CN.xaml", "zh-CN")]
        public void Under_its_culture_the_PVT_page_sorts_before_the_firmware_page(string file, string culture)
        {
            var texts = Load(file);
            CultureInfo previous = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo(culture);
                var pages = new[]
                {
                    new DemoItem(texts["Download_Program"], typeof(object), Array.Empty<DocumentationLink>()),
                    new DemoItem(texts["PvtModuleText"], typeof(object), Array.Empty<DocumentationLink>())
                };

                Assert.Equal(texts["PvtModuleText"], pages.OrderBy(i => i.Name).First().Name);
            }
            finally
            {
                CultureInfo.CurrentCulture = previous;
            }
        }
    }
}
