using System.Diagnostics;
using System.Reflection;
using Xunit;

namespace TestToolMac.Tests;

// The program started as the README starts it, as a process: Main, the container, AppDelegate, the main
// window (its Initialize asks Photoshop's stand-in for its version) and the greetings form; standard input
// closes the greetings form and sends the Quit menu item's action.
// The program's runs go one at a time, and apart from the tests that use Photoshop: its users on one machine hold a lock on it in turn
[Collection("Photoshop")]
public class ProgramStartTests
{
    [Fact]
    public async Task Program_ShowsItsMainWindow_AndQuitsOnTheQuitAction()
    {
        // input stays open: only the quit action ends the program (the end of input would quit too)
        var (exited, printed, errors) = await Run(["performClose:", "QuitApplication:"], endInput: false);

        Assert.True(exited, $"the program did not quit cleanly\n{printed}\n{errors}");
        var lines = printed.Split('\n', StringSplitOptions.TrimEntries);
        // the greetings form showed over the main window, whose title is the untitled project's
        Assert.Contains("[window] GreetingsForm", lines);
        Assert.Contains(lines, line => line.StartsWith("[window] Untitled - ") && line.Contains(" v"));
        Assert.Contains(lines, line => line.StartsWith("[closed] Untitled - "));
    }

    /// <summary>The repository's folder: the one above these tests that holds TestToolMac.csproj.</summary>
    internal static string Root
    {
        get
        {
            var root = Path.GetDirectoryName(typeof(ProgramStartTests).Assembly.Location);
            // Walks up from the test assembly's folder. If no folder above holds the project file,
            // the walk reaches the root, GetDirectoryName gives null and Path.Combine throws.
            while (!File.Exists(Path.Combine(root!, "TestToolMac.csproj")))
                root = Path.GetDirectoryName(root);
            return root!;
        }
    }

    /// <summary>The build configuration these tests (and the program beside them) were built in.</summary>
    internal static string Configuration =>
        typeof(ProgramStartTests).Assembly.GetCustomAttribute<AssemblyConfigurationAttribute>()!.Configuration;

    /// <summary>The dotnet host that runs these tests, which runs the program and the stand-ins.</summary>
    internal static string DotnetHost => Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet";

    /// <summary>Runs the program as the README runs it with the input lines (and the files it is launched with); whether it exited with 0, its output and errors.
    /// An input line that starts with a bracket is the beginning of a line the program prints ("[closed] …"): it is waited
    /// for, as a user waits to see it.</summary>
    internal static async Task<(bool exitedCleanly, string output, string errors)> Run(IEnumerable<string> input, bool endInput,
        IReadOnlyDictionary<string, string>? environment = null, params string[] arguments)
    {
        // A new home for every run, so settings and recent files from one run never reach the
        // next.
        var home = Directory.CreateTempSubdirectory("ttm-home").FullName;

        var start = new ProcessStartInfo(DotnetHost)
        {
            WorkingDirectory = Root,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        // With --no-build the program must already be built, in the same configuration as these
        // tests.
        foreach (var arg in new[] { "run", "--project", "TestToolMac.csproj", "--no-build", "-c", Configuration })
            start.ArgumentList.Add(arg);
        // the files it is launched with, after the run command's "--"
        if (arguments.Length > 0)
            start.ArgumentList.Add("--");
        foreach (var arg in arguments)
            start.ArgumentList.Add(arg);
        // the browser is the stand-in that prints the links it is given
        start.Environment["PATH"] = Path.Combine(Root, "stubs") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
        // Settings, recent files and app data go to a home of its own; the update feed is asked through a
        // proxy on this machine that answers nothing, so the check fails as it does with no network
        start.Environment["HOME"] = home;
        start.Environment["DOTNET_CLI_HOME"] = home;
        start.Environment["HTTPS_PROXY"] = start.Environment["HTTP_PROXY"] = "http://127.0.0.1:9";
        foreach (var (name, value) in environment ?? new Dictionary<string, string>())
            start.Environment[name] = value;

        using var program = Process.Start(start)!;
        var printed = new List<string>();
        // Counts printed lines. A waiter checks the whole list again after each release, so it
        // also finds a line that was printed before it began to wait.
        using var printedLine = new SemaphoreSlim(0);
        program.OutputDataReceived += (_, e) =>
        {
            // Null data marks the end of the output; it is neither recorded nor counted.
            if (e.Data is null) return;
            lock (printed) printed.Add(e.Data.Trim());
            printedLine.Release();
        };
        program.BeginOutputReadLine();
        // Errors are read at the same time as the output, so a full error pipe cannot stall the
        // program.
        var error = program.StandardError.ReadToEndAsync();
        using var timeout = new CancellationTokenSource(TimeSpan.FromMinutes(3));
        try
        {
            foreach (var line in input)
            {
                // Lines starting with a bracket are never written to the program; they only hold
                // back the lines after them.
                if (!line.StartsWith('['))
                    program.StandardInput.WriteLine(line);
                else
                    while (!Printed().Any(shown => shown.StartsWith(line)))
                        await printedLine.WaitAsync(timeout.Token);
            }
            if (endInput)
                program.StandardInput.Close();
            // One token covers every wait, so the whole run gets three minutes, not each step.
            await program.WaitForExitAsync(timeout.Token);
        }
        catch (OperationCanceledException)
        {
            // dotnet run starts the program as a process beneath it, so the whole tree is killed.
            // A run stopped this way never reports a clean exit.
            program.Kill(entireProcessTree: true);
        }
        // No token here: the exit must be complete before ExitCode can be read.
        await program.WaitForExitAsync();
        return (program.HasExited && program.ExitCode == 0, string.Join('\n', Printed()), await error);

        // A copy is taken under the lock because the output handler adds lines from another
        // thread.
        string[] Printed()
        {
            lock (printed) return printed.ToArray();
        }
    }
}
