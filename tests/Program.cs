namespace GalleNex.Tests
{
    // The test runner's entry point. Mono aborts the runner's background threads when Main returns, which at
    // times crashes the process after the tests have passed; Environment.Exit ends it without that.
    static class Program
    {
        static int Main(string[] args)
        {
            int result = Xunit.Runner.InProc.SystemConsole.ConsoleRunner.Run(args).GetAwaiter().GetResult();
            System.Environment.Exit(result);
            return result;
        }
    }
}
