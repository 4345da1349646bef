using System;
using System.Collections.Generic;

namespace LoraDebugTool.Domain
{
    /// <summary>
    /// A page of the main window's list: its shown name, its view and its documentation links.
    /// </summary>
    public class DemoItem
    {
        private readonly Type _contentType;
        private object? _content;

        public DemoItem(string name, Type contentType, IEnumerable<DocumentationLink> documentation)
        {
            Name = name;
            _contentType = contentType;
            DocumentationLinks = documentation;
        }

        public string Name { get; }

        /// <summary>
        /// The view, made on first read.
        /// </summary>
        public object Content => _content ??= Activator.CreateInstance(_contentType)!;

        public IEnumerable<DocumentationLink> DocumentationLinks { get; }
    }
}
