public class AppRestartCommand : ICommand
{
    public void Execute()
    {
    }
} // class AppRestartCommand
