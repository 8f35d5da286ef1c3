/*
 * Immutable value pairing the strategy for lacking images with the list of input image rules.
 */
using System.Collections.Immutable;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.TemplateExport.Xml;
using InImage = PhotoTestTool2.TemplateExport.InImage;

namespace PhotoTestTool2.Project;

public readonly record struct PreProcessDto(
  LackingImageRandomizationMode LackingImagesStrategy,
  ImmutableList<InImage> Rules);
