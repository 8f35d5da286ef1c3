using System.IO.Compression;
using Managed.PSD;
using System.Xml.Serialization;
using JetBrains.Annotations;
using PhotoPlugin;
using PhotoPlugin.PhUI;
using PhotoTestTool2.TemplateExport.Xml;
using Photoshop;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;
using Attribute = Managed.PSD.Attribute;
using Color = Managed.PSD.Color;
// ReSharper disable PossibleLossOfFraction

namespace PhotoTestTool2.TemplateExport;

public class CompilationResult
{
    public Template template;
    public List<String> usedFilePaths;
}
