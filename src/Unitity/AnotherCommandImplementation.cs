using System;
using System.Windows.Input;

namespace LoraDebugTool.Unitity
{
    /// <summary>
    /// A command that always can run and hands its parameter to the given action.
    /// </summary>
    public class AnotherCommandImplementation : ICommand
    {
        private readonly Action<object> _execute;

        public AnotherCommandImplementation(Action<object> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler? CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object? parameter) => true;

        public void Execute(object? parameter) => _execute(parameter!);
    }
}
