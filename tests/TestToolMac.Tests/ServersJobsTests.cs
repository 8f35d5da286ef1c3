using System.Diagnostics;
using PhotoTestTool2.TemplateExport;
using Xunit;

namespace TestToolMac.Tests;

// The jobs that call the servers (processing, its test server, the clock check, the update feed), in the program
// run as the README runs it, with the servers' stand-in (stubs/Servers) started as the README starts it and the
// program pointed at it through HTTP_PROXY, HTTPS_PROXY and SSL_CERT_FILE.
[Collection("Photoshop")]
public class ServersJobsTests
{
    // The project the jobs process: one photo region, its template parsed before (cached), its PSD gone
    static IEnumerable<string> OpenProject() =>
        ["performClose:", "OpenProject:", ProgramWindowsTests.Project(false, TemplateOrientation.Vertical), "ContinueWithoutPsdAction:"];

    // What the program does after the stand-in's last answer (the result copied, shown, the run closed) is done
    // well within this
    static void Settle() => Thread.Sleep(2000);

    // The program run with the input, pointed at the servers' stand-in: it quit cleanly; what it printed, its errors
    static async Task<(string output, string errors)> Run(IEnumerable<string> input, StandIn servers)
    {
        var (exited, printed, errors) = await ProgramStartTests.Run(input, endInput: true, servers.Environment);
        Assert.True(exited, $"the program did not quit cleanly\n{printed}\n{errors}\n{servers.Log}");
        return (printed, errors);
    }

    [Fact]
    public async Task ProcessingOnePhotoAndAll_ShowsAResultForEach_AndExportCopiesThem()
    {
        using var servers = new StandIn();
        var exported = Directory.CreateTempSubdirectory("ttm-results").FullName;
        // A lazy iterator: the waits and pauses between the yields run only when Run asks for the
        // next line, that is, after the lines before them have been written.
        IEnumerable<string> Input()
        {
            foreach (var line in OpenProject()) yield return line;
            yield return "click 0"; yield return "OnProcessButtonClick:";
            // Process all starts only after the first photo's result has been answered.
            servers.WaitFor("/results/", 1);
            Settle();
            yield return "OnProcessAllClick:";
            servers.WaitForQuiet("/results/");
            Settle();
            yield return "OnExportButtonClick:"; yield return exported; yield return "[open] " + exported;
            yield return "performClose:"; yield return "2";
        }
        await Run(Input(), servers);

        int processed = servers.Count("/results/");
        Assert.True(processed >= 2, servers.Log);
        // Each processed photo costs one upload and one result request. "upload.php" does not
        // match "template_upload_3.php".
        Assert.Equal(servers.Count("upload.php"), processed);
        var results = Directory.GetFiles(exported);
        // The export folder is new, so it holds only the exported results: one per processed
        // photo.
        Assert.Equal(processed, results.Length);
        Assert.All(results, result => Assert.Equal("JPEG", SixLabors.ImageSharp.Image.DetectFormat(result).Name));
    }

    [Fact]
    public async Task ProcessingAPhotoThatIsNotAnImage_EndsInTheAlertThatGathersProcessingErrors()
    {
        using var servers = new StandIn();
        var photo = Path.Combine(Directory.CreateTempSubdirectory("ttm-photo").FullName, "photo.jpg");
        using (var image = new SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgb24>(40, 30))
            SixLabors.ImageSharp.ImageExtensions.SaveAsJpeg(image, photo);
        IEnumerable<string> Input()
        {
            foreach (var line in OpenProject()) yield return line;
            yield return "AddClicked:"; yield return photo;
            // the photo strip's filter looked at once the photo is in; then the photo's file is no image any more
            yield return "FilterParametersClick:"; yield return "[window] FilterOptionsViewController"; yield return "performClose:";
            // This runs only once the filter window has shown, which is after the photo was added.
            // The file is broken only at that point.
            File.WriteAllText(photo, "not an image");
            yield return "OnProcessAllClick:";
            yield return "[window] AccumulatingMessageAlert";
            yield return "performClose:";
            Settle();
            yield return "performClose:"; yield return "2";
        }
        var (printed, _) = await Run(Input(), servers);

        Assert.Contains("[window] AccumulatingMessageAlert", printed.Split('\n'));
        Assert.Contains("[servers] POST worker.ws.example/template_process.php 400", servers.Log.Split('\n'));
    }

    [Fact]
    public async Task Cancel_StopsTheRun()
    {
        using var servers = new StandIn();
        IEnumerable<string> Input()
        {
            foreach (var line in OpenProject()) yield return line;
            yield return "OnProcessAllClick:"; yield return "click CancelClicked:";
            // the photo strip's filter looked at once the cancel is taken
            yield return "click FilterParametersClick:"; yield return "[window] FilterOptionsViewController"; yield return "performClose:";
            Settle();
            // the run has ended: a new one is taken
            yield return "OnProcessAllClick:";
            servers.WaitForQuiet("/results/");
            Settle();
            yield return "performClose:"; yield return "2";
        }
        var (printed, errors) = await Run(Input(), servers);

        // A "[disabled]" line would mean the second Process all was refused because the cancelled
        // run still held it.
        Assert.False(printed.Contains("[disabled] OnProcessAllClick:"), $"{printed}\n{errors}\n{servers.Log}");
        // the cancelled run sent no photo; the second processed each
        var log = servers.Log.Split('\n');
        // The last probe of template_upload_3.php marks the start of the second run. Any upload
        // before it would have come from the cancelled run.
        int secondRun = Array.FindLastIndex(log, line => line.Contains("template_upload_3.php"));
        Assert.DoesNotContain(log[..secondRun], line => line.Contains("upload.php") && !line.Contains("template_upload_3.php"));
        Assert.True(servers.Count("/results/") >= 2, servers.Log);
    }

    [Fact]
    public async Task MultiPhoto_ProcessesAndExports()
    {
        using var servers = new StandIn();
        var result = Path.Combine(Directory.CreateTempSubdirectory("ttm-results").FullName, "collage.jpg");
        string[] input = [.. OpenProject(), "click 0", "ProcessMultiPhoto:", "click ProcessClick:", "click ExportClick:", result,
            "performClose:", "performClose:", "2"];
        var (printed, _) = await Run(input, servers);

        Assert.Contains("[window] MultiPhotoForm", printed.Split('\n'));
        Assert.Equal("JPEG", SixLabors.ImageSharp.Image.DetectFormat(result).Name);
    }

    [Fact]
    public async Task GradientMapPreview_Completes()
    {
        using var servers = new StandIn();
        IEnumerable<string> Input()
        {
            foreach (var line in OpenProject()) yield return line;
            yield return "EditMethodsForCurrentLayer:"; yield return "set methodsPlusMinusControl.selectedSegment 0";
            yield return "click onMethodsPlusMinusAction:"; yield return "click 26"; yield return "click editValue: 3"; // gradient map's colours
            servers.WaitFor("/results/", 1);
            Settle();
            yield return "performClose:"; yield return "performClose:";
            yield return "performClose:"; yield return "2";
        }
        var (printed, _) = await Run(Input(), servers);

        var lines = printed.Split('\n');
        Assert.Contains(lines, line => line.StartsWith("[closed] ") && line.Contains("Gradient"));
        // the preview had ended when the editor was closed
        Assert.DoesNotContain(lines, line => line.StartsWith("[closed] Closing"));
        Assert.Contains("[servers] POST worker.ws.example/template_process.php 200", servers.Log.Split('\n'));
    }

    [Fact]
    public async Task UpdateFeedNamingANewerVersion_OpensTheUpdateDialogWithItsTextAtLaunch_WhichOpensTheUpdatePage()
    {
        using var servers = new StandIn();
        Directory.CreateDirectory(Path.Combine(servers.Folder, "updates"));
        File.WriteAllText(Path.Combine(servers.Folder, "updates", "template_creator.xml"),
            "<updates><version number=\"99.0.0.0\"><url platform=\"mac\">https://updates.example/download</url><details>What is new</details></version></updates>");
        // The first line waits for the dialog that the launch check opens before anything is sent.
        string[] input = ["[window] UpdateDialog", "OpenUpdatePage:", "performClose:", "QuitApplication:"];
        var (printed, _) = await Run(input, servers);

        var lines = printed.Split('\n');
        Assert.Contains("[text] What is new", lines);
        Assert.Contains("[closed] UpdateDialog", lines);
        Assert.Contains("[browser] https://updates.example/download", lines);
    }

    [Fact]
    public async Task SettingsWithACustomTestServerOnThisMachine_SavesAfterItsProbe_AndProcessingUsesIt()
    {
        using var servers = new StandIn();
        string testServer = servers.Environment["HTTP_PROXY"];
        string host = new Uri(testServer).Authority;
        IEnumerable<string> Input()
        {
            foreach (var line in OpenProject()) yield return line;
            yield return "OpenPreferences:";
            yield return "set testServerAddress " + testServer; yield return "set useDefaultProcessingServer Off";
            yield return "click OkClick:"; yield return "[closed] SettingsForm";
            yield return "click 0"; yield return "OnProcessButtonClick:";
            servers.WaitFor("/results/", 1);
            Settle();
            yield return "performClose:"; yield return "2";
        }
        await Run(Input(), servers);

        var log = servers.Log.Split('\n');
        Assert.Contains($"[servers] HEAD {host}/template_upload_3.php 200", log);
        Assert.Contains($"[servers] POST {host}/template_process.php 200", log);
    }

    [Fact]
    public async Task ExportZipWithDefaultPreviews_PutsThePreviewsMadeFromTheProcessedPhotoInIt()
    {
        using var servers = new StandIn();
        var zip = Path.Combine(Directory.CreateTempSubdirectory("ttm-zip").FullName, "card.zip");
        // The PSD is there, so no restore dialog comes between opening and exporting.
        string[] input = ["performClose:", "OpenProject:", ProgramWindowsTests.Project(true, TemplateOrientation.Vertical),
            "ExportZip:", zip, "[reveal] " + zip, "performClose:", "2"];
        await Run(input, servers);

        using var archive = System.IO.Compression.ZipFile.OpenRead(zip);
        // Only entries named preview* are compared, in sorted order, so other entries in the zip
        // do not matter.
        Assert.Equal(["preview.jpg", "preview120.jpg", "preview168.jpg", "preview500.jpg"],
            archive.Entries.Select(entry => entry.Name).Where(name => name.StartsWith("preview")).Order());
        Assert.Contains("[servers] POST worker.ws.example/template_process.php 200", servers.Log.Split('\n'));
    }

    /// <summary>The servers' stand-in, started as the README starts it on a free port, with a folder of its own; the
    /// environment that points a run of the program at it.</summary>
    internal sealed class StandIn : IDisposable
    {
        readonly Process process;
        readonly List<string> log = [];

        public string Folder { get; } = Directory.CreateTempSubdirectory("ttm-servers").FullName;
        public Dictionary<string, string> Environment { get; }
        public string Log { get { lock (log) return string.Join('\n', log); } }

        public StandIn()
        {
            var start = new ProcessStartInfo(ProgramStartTests.DotnetHost)
            {
                WorkingDirectory = ProgramStartTests.Root,
                RedirectStandardOutput = true,
            };
            foreach (var arg in new[] { "run", "--project", "stubs/Servers", "--no-build", "-c", ProgramStartTests.Configuration, "--", "0", Folder })
                start.ArgumentList.Add(arg);
            process = Process.Start(start)!;
            // its first line names the proxy's address
            string? first = process.StandardOutput.ReadLine();
            if (first is null)
            {
                Dispose();
                throw new InvalidOperationException("the servers' stand-in did not start");
            }
            string proxy = first.Split(' ').Single(word => word.StartsWith("http://"));
            Task.Run(() =>
            {
                while (process.StandardOutput.ReadLine() is { } line)
                    lock (log) log.Add(line);
            });
            Environment = new()
            {
                ["HTTP_PROXY"] = proxy,
                ["HTTPS_PROXY"] = proxy,
                ["SSL_CERT_FILE"] = Path.Combine(Folder, "ca.pem"),
            };
        }

        /// <summary>Waits (two minutes at most) until the stand-in has answered <paramref name="count"/> requests whose line holds the text.</summary>
        public void WaitFor(string text, int count)
        {
            // On timeout it returns without failing; a missed request shows up in the later
            // asserts.
            var until = DateTime.UtcNow.AddMinutes(2);
            while (Count(text) < count && DateTime.UtcNow < until)
                Thread.Sleep(100);
        }

        /// <summary>
        /// Joins and splits the whole log on every call, so the count always includes lines logged
        /// since the last call.
        /// </summary>
        public int Count(string text) => Log.Split('\n').Count(line => line.Contains(text));

        /// <summary>Waits until the stand-in has answered a request whose line holds the text, and no other for three seconds.</summary>
        public void WaitForQuiet(string text)
        {
            WaitFor(text, 1);
            // count starts at 0, so the loop always waits at least once, unless WaitFor timed out
            // with nothing logged. It ends when a 3-second pause adds no line: with counts 1, 3, 3
            // it stops after about 6 s.
            for (int count = 0; count != Count(text);)
            {
                count = Count(text);
                Thread.Sleep(3000);
            }
        }

        public void Dispose()
        {
            process.Kill(entireProcessTree: true);
            process.WaitForExit();
            process.Dispose();
        }
    }
}
