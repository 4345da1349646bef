namespace LoraDebugTool.Model
{
    /// <summary>
    /// Keys of MainWindowViewModel.OpenPortStatueDic.
    /// </summary>
    public enum SerialPortTypeEnum
    {
        FWUpgrade = 3
    }
}
