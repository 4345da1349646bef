// Stand-in for ISnackbarMessageQueue and SnackbarMessageQueue of the MaterialDesignThemes package, which no
// registry here serves: queued messages are shown in their snackbar for a few seconds each, one after another.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace MaterialDesignThemes.Wpf
{
    public interface ISnackbarMessageQueue
    {
        void Enqueue(object content);
    }

    public class SnackbarMessageQueue : ISnackbarMessageQueue
    {
        private readonly Snackbar _snackbar;
        private readonly Queue<object> _pending = new Queue<object>();
        private readonly DispatcherTimer _timer;

        internal SnackbarMessageQueue(Snackbar snackbar)
        {
            _snackbar = snackbar;
            _timer = new DispatcherTimer(DispatcherPriority.Normal, snackbar.Dispatcher) { Interval = TimeSpan.FromSeconds(3) };
            _timer.Tick += (sender, e) => ShowNext();
        }

        /// <summary>Callable from any thread; the message waits until those before it have been shown.</summary>
        public void Enqueue(object content)
        {
            _snackbar.Dispatcher.InvokeAsync(() =>
            {
                _pending.Enqueue(content);
                if (!_timer.IsEnabled)
                {
                    ShowNext();
                }
            });
        }

        private void ShowNext()
        {
            _timer.Stop();
            if (_pending.Count == 0)
            {
                _snackbar.Content = null;
                _snackbar.Visibility = Visibility.Collapsed;
                return;
            }
            _snackbar.Content = _pending.Dequeue();
            _snackbar.Visibility = Visibility.Visible;
            _timer.Start();
        }
    }
}
