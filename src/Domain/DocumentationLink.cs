namespace LoraDebugTool.Domain
{
    public enum DocumentationLinkType
    {
        Wiki,
        DemoPageSource,
        StyleSource
    }

    public class DocumentationLink
    {
        public DocumentationLink(DocumentationLinkType type, string url, string label)
        {
            Type = type;
            Url = url;
            Label = label;
        }

        public DocumentationLinkType Type { get; }

        public string Url { get; }

        public string Label { get; }

        /// <summary>
        /// The view source of the page TDemoPage.
        /// </summary>
        public static DocumentationLink DemoPageLink<TDemoPage>() =>
            new DocumentationLink(DocumentationLinkType.DemoPageSource, ViewSource(typeof(TDemoPage).Name), typeof(TDemoPage).Name);

        /// <summary>
        /// The view source of the page named name, where its styles stand.
        /// </summary>
        public static DocumentationLink StyleLink(string name) =>
            new DocumentationLink(DocumentationLinkType.StyleSource, ViewSource(name), name);

        private static string ViewSource(string name) => "UsControlView/" + name + ".xaml";
    }
}
