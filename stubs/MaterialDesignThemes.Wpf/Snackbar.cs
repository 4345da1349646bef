// Stand-in for MaterialDesignThemes.Wpf.Snackbar of the MaterialDesignThemes package, which no registry here
// serves: a plain content control that shows the messages of its queue, one at a time.
using System.Windows;
using System.Windows.Controls;

namespace MaterialDesignThemes.Wpf
{
    public class Snackbar : ContentControl
    {
        public Snackbar()
        {
            Visibility = Visibility.Collapsed;
            MessageQueue = new SnackbarMessageQueue(this);
        }

        public SnackbarMessageQueue MessageQueue { get; }
    }
}
