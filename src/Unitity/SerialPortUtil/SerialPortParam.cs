namespace LoraDebugTool.Unitity.SerialPortUtil
{
    /// <summary>
    /// One choice of a list: the text shown and the value behind it.
    /// </summary>
    public class SerialPortParam<T>
    {
        public string Name { get; set; } = string.Empty;

        public T Value { get; set; } = default!;
    }
}
