// Part of the servers' stand-in: the processing server. It keeps the templates and photos uploaded to it under its
// folder (templates/<name>/, uploads/) and answers an image process call with the first photo it names
// re-encoded as JPEG, or a GIF of its photos when the call's result_format asks for an animation (results/); no
// effect is rendered. A call naming a template it has not, or a photo it can't read as an image, gets an error
// answer (400, with status, description and err_code) as the program reads one.

using System.Diagnostics;
using System.Xml.Linq;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;

namespace Servers;

sealed class ProcessingServer(string folder)
{
    // template_upload_3.php: files[] with their folders in paths[], answered with the name the template is kept under
    public async Task<IResult> UploadTemplateAsync(HttpRequest request)
    {
        var form = await request.ReadFormAsync();
        var files = form.Files.GetFiles("files[]");
        var paths = form["paths[]"];
        if (files.Count == 0)
            return Results.Json(new { status = "No template files uploaded", template_name = "" });
        string name = "template_" + Guid.NewGuid().ToString("N");
        for (int i = 0; i < files.Count; i++)
        {
            string directory = Path.Combine(folder, "templates", name, i < paths.Count ? paths[i] ?? "" : "");
            Directory.CreateDirectory(directory);
            using var file = File.Create(Path.Combine(directory, Path.GetFileName(files[i].FileName)));
            await files[i].CopyToAsync(file);
        }
        return Results.Json(new { status = "OK", template_name = name });
    }

    // upload.php: the photo in file1, answered with the URL it is served at
    public async Task<IResult> UploadPhotoAsync(HttpRequest request)
    {
        var form = await request.ReadFormAsync();
        var photo = form.Files.GetFile("file1");
        if (photo is null)
            return Results.BadRequest("No file1 uploaded");
        string name = Guid.NewGuid().ToString("N") + Path.GetExtension(photo.FileName);
        Directory.CreateDirectory(Path.Combine(folder, "uploads"));
        using (var file = File.Create(Path.Combine(folder, "uploads", name)))
            await photo.CopyToAsync(file);
        return Results.Text($"{request.Scheme}://{request.Host}/uploads/{name}");
    }

    public IResult Serve(string kind, string name)
    {
        string path = Path.Combine(folder, kind, Path.GetFileName(name));
        string type = Path.GetExtension(path).ToLowerInvariant() switch
        {
            ".jpg" or ".jpeg" => "image/jpeg",
            ".gif" => "image/gif",
            ".png" => "image/png",
            ".xml" => "application/xml",
            _ => "application/octet-stream",
        };
        return File.Exists(path) ? Results.File(path, type) : Results.NotFound();
    }

    // template_process.php: r, request_id and the image_process_call in data
    public async Task<IResult> ProcessAsync(HttpRequest request)
    {
        var stopwatch = Stopwatch.StartNew();
        var form = await request.ReadFormAsync();
        int.TryParse(form["request_id"], out int requestId);
        XElement call;
        try
        {
            call = XElement.Parse(form["data"].ToString());
        }
        catch (System.Xml.XmlException e)
        {
            return Error(requestId, "The image process call can't be read: " + e.Message, "bad_call");
        }

        string format = call.Element("result_format")?.Value ?? "";
        string templateName = (call.Element("methods_list")?.Elements("method") ?? [])
            .Where(method => method.Element("name")?.Value == "collage")
            .SelectMany(method => (method.Element("params")?.Value ?? "").Split(';'))
            .Where(parameter => parameter.StartsWith("template_name="))
            .Select(parameter => parameter["template_name=".Length..])
            .FirstOrDefault() ?? "";
        if (templateName.Length == 0 || !Directory.Exists(Path.Combine(folder, "templates", Path.GetFileName(templateName))))
            return Error(requestId, $"Unknown template '{templateName}'", "unknown_template");
        if (format is "Mp4" or "Mp4WithText")
            return Error(requestId, $"The result format {format} is not made by this stand-in", "unsupported_format");
        var urls = call.Elements("image_url").OrderBy(url => (int?)url.Attribute("order") ?? 0).Select(url => url.Value.Trim()).ToList();
        if (urls.Count == 0)
            return Error(requestId, "The call names no photo", "no_image");

        var photos = new List<Image<Rgba32>>();
        try
        {
            foreach (string url in urls)
            {
                string path = Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.AbsolutePath.StartsWith("/uploads/")
                    ? Path.Combine(folder, "uploads", Path.GetFileName(uri.AbsolutePath)) : "";
                if (!File.Exists(path))
                    return Error(requestId, $"The photo {url} was not uploaded here", "image_not_found");
                try
                {
                    photos.Add(Image.Load<Rgba32>(path));
                }
                catch (Exception e) when (e is UnknownImageFormatException or InvalidImageContentException or NotSupportedException)
                {
                    return Error(requestId, $"The photo {url} can't be read as an image: {e.Message}", "image_not_readable");
                }
            }

            Directory.CreateDirectory(Path.Combine(folder, "results"));
            bool animation = format == "Gif";
            string name = Guid.NewGuid().ToString("N") + (animation ? ".gif" : ".jpg");
            string result = Path.Combine(folder, "results", name);
            if (animation)
                await SaveAnimationAsync(photos, result);
            else
                await photos[0].SaveAsJpegAsync(result);

            var elapsed = stopwatch.Elapsed;
            return Results.Text(new XElement("image_process_response",
                new XElement("request_id", requestId),
                new XElement("status", "OK"),
                new XElement("result_url", $"{request.Scheme}://{request.Host}/results/{name}"),
                new XElement("duration", elapsed.Seconds > 0 ? $"{elapsed.Seconds}s{elapsed.Milliseconds}ms" : $"{elapsed.Milliseconds}ms")).ToString(),
                "application/xml");
        }
        finally
        {
            photos.ForEach(photo => photo.Dispose());
        }
    }

    // the photos as the frames of a looping GIF, each at the first one's size, half a second each
    static async Task SaveAnimationAsync(List<Image<Rgba32>> photos, string path)
    {
        using var animation = photos[0].Clone();
        animation.Metadata.GetGifMetadata().RepeatCount = 0;
        animation.Frames.RootFrame.Metadata.GetGifMetadata().FrameDelay = 50;
        foreach (var photo in photos.Skip(1))
        {
            photo.Mutate(image => image.Resize(animation.Width, animation.Height));
            animation.Frames.AddFrame(photo.Frames.RootFrame).Metadata.GetGifMetadata().FrameDelay = 50;
        }
        await animation.SaveAsGifAsync(path);
    }

    static IResult Error(int requestId, string description, string code) =>
        Results.Text(new XElement("image_process_response",
            new XElement("request_id", requestId),
            new XElement("status", "error"),
            new XElement("description", description),
            new XElement("err_code", code)).ToString(),
            "application/xml", statusCode: 400);
}
