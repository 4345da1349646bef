namespace LoraDebugTool.Model
{
    /// <summary>
    /// A line of the firmware page's log.
    /// </summary>
    public class LoginfoText
    {
        public string logInfo { get; set; } = string.Empty;
    }
}
