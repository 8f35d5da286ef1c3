using System.Diagnostics;
using System.Reflection;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.TemplateExport;
using Xunit;
using ProjectDocument = PhotoTestTool2.Project.Xml.Document;

namespace TestToolMac.Tests;

public class ExploreM
{
    internal static async Task<(int exitCode, string[] lines, string errors)> RunProgram2(string home, IEnumerable<string> input)
    {
        var root = Path.GetDirectoryName(typeof(ExploreM).Assembly.Location);
        while (!File.Exists(Path.Combine(root!, "TestToolMac.csproj")))
            root = Path.GetDirectoryName(root);
        var configuration = typeof(ExploreM).Assembly.GetCustomAttribute<AssemblyConfigurationAttribute>()!.Configuration;
        var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
        {
            WorkingDirectory = root,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        foreach (var arg in new[] { "run", "--project", "TestToolMac.csproj", "--no-build", "-c", configuration })
            start.ArgumentList.Add(arg);
        start.Environment["HOME"] = home;
        start.Environment["DOTNET_CLI_HOME"] = home;
        start.Environment["HTTPS_PROXY"] = start.Environment["HTTP_PROXY"] = "http://127.0.0.1:9";
        using var program = Process.Start(start)!;
        var output = program.StandardOutput.ReadToEndAsync();
        var error = program.StandardError.ReadToEndAsync();
        foreach (var line in input)
            program.StandardInput.WriteLine(line);
        program.StandardInput.WriteLine("QuitApplication:");
        using var timeout = new CancellationTokenSource(TimeSpan.FromMinutes(1));
        try { await program.WaitForExitAsync(timeout.Token); }
        catch (OperationCanceledException) { program.Kill(entireProcessTree: true); }
        return (program.HasExited ? program.ExitCode : -1, (await output).Split('\n', StringSplitOptions.TrimEntries), await error);
    }

    // A project whose PSD is gone, with the template parsed before cached beside it
    internal static string ProjectWithCachedTemplate2()
    {
        var dir = Directory.CreateTempSubdirectory("ttm-project").FullName;
        var project = Ptt2Project.Temporary();
        project.SetDocumentByTypeAndPath(ProjectDocument.TYPE.AllInOne, Path.Combine(dir, "card.psd"));
        var path = Path.Combine(dir, "card.pttp2");
        project.SaveAs(path);
        var built = new TemplateBuilder();
        var photo = built.UserImage(2);
        Directory.CreateDirectory(project.ResourcesPath);
        foreach (var layer in new TemplateLayerInfoBase[] { photo, built[TemplateOrientation.Universal].BackgroundBasisLayer })
        {
            layer.LayerPngPath = Path.Combine(project.ResourcesPath, $"layer{layer.Id}.png");
            using var png = new SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgba32>(200, 150);
            SixLabors.ImageSharp.ImageExtensions.SaveAsPng(png, layer.LayerPngPath);
        }
        SerializableTemplateInfo.Serialize(built.Template, project);
        return path;
    }

    [Fact]
    public async Task Explore()
    {
        var home = Directory.CreateTempSubdirectory("ttm-home").FullName;
        var project = ProjectWithCachedTemplate2();
        var input = File.ReadAllLines("/tmp/macui_m/input.txt").Select(l => l.Replace("$PROJECT", project).Replace("$DIR", Path.GetDirectoryName(project)).Replace("$DIR", Path.GetDirectoryName(project)));
        var (code, lines, errors) = await RunProgram2(home, input);
        File.WriteAllLines("/tmp/macui_m/out.txt", lines.Append("EXIT " + code).Append(errors));
    }
}
