using System.Runtime.CompilerServices;

namespace LoraDebugTool.Tests
{
    internal static class ViewModels
    {
        /// <summary>
        /// The view models' constructors need a running WPF application, which these machines lack;
        /// the frame and package methods under test use no instance state, so an instance whose
        /// constructor never ran serves.
        /// </summary>
        public static T Uninitialized<T>() => (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
    }
}
