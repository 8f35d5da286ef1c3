/*
 * Pairs a Template with a list of file path strings; both are public fields with no initializer,
 * so each starts out null.
 */
using System.IO.Compression;
using System.Xml.Serialization;
using JetBrains.Annotations;
using PhotoTestTool2.TemplateExport.Xml;
using Photoshop;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;
// ReSharper disable PossibleLossOfFraction

namespace PhotoTestTool2.TemplateExport;

public class CompilationResult
{
    public Template template;
    public List<String> usedFilePaths;
}
