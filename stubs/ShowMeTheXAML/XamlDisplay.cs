// Stand-in for ShowMeTheXAML.XamlDisplay of the ShowMeTheXAML package, which no registry here serves.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ShowMeTheXAML
{
    public static class XamlDisplay
    {
        /// <summary>Runs the class constructor of the entry assembly's ShowMeTheXAML.XamlDictionary, if it has one.</summary>
        public static void Init()
        {
            Type? dictionary = Assembly.GetEntryAssembly()?.GetType("ShowMeTheXAML.XamlDictionary");
            if (dictionary != null)
            {
                RuntimeHelpers.RunClassConstructor(dictionary.TypeHandle);
            }
        }
    }
}
