// Stand-in for MaterialDesignThemes.Wpf.BaseTheme of the MaterialDesignThemes package, which no registry here serves.
namespace MaterialDesignThemes.Wpf
{
    public enum BaseTheme
    {
        Inherit,
        Light,
        Dark
    }
}
