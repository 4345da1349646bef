// Stand-in for the XAML namespace of the MaterialDesignThemes package, which no registry here serves.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]
