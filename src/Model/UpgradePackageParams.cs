namespace LoraDebugTool.Model
{
    /// <summary>
    /// A firmware package: its number, counted from 1, and the JSON text that is sent.
    /// </summary>
    public class UpgradePackageParams
    {
        public int PackNum { get; set; }

        public string PackageData { get; set; } = string.Empty;
    }
}
