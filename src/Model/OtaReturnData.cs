namespace LoraDebugTool.Model
{
    /// <summary>
    /// The device's acknowledgement of a firmware package, read from its JSON.
    /// </summary>
    public class OtaReturnData
    {
        public int INDEX { get; set; }
    }
}
