// Stand-in for System.Windows.Input.CommandManager of WPF's PresentationCore, which Mono lacks.
// IQ.Build only forwards ICommand.CanExecuteChanged to RequerySuggested; nothing raises it off WPF.
namespace System.Windows.Input
{
    public static class CommandManager
    {
        public static event EventHandler RequerySuggested;
    }
}
