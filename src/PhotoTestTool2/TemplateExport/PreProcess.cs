/*
 * Holds the settings applied before a template export: a strategy for lacking images and an
 * ordered list of InImage rules. It converts them to and from a project DTO and an XML
 * project-data model. Each conversion copies the strategy and carries the rules across in order,
 * either as the same InImage objects or, for the XML form, through ToXmlModel and
 * InImage.FromXmlModel.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.Serialization;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.TemplateExport.Xml;

namespace PhotoTestTool2.TemplateExport;

[DataContract]
public class PreProcess {
    [DataMember]
    public LackingImageRandomizationMode LackingImagesStrategy { get; set; }

    /// <summary>
    /// The property has no setter, so the attribute targets the backing field for serialization;
    /// callers change the rules in place.
    /// </summary>
    [field: DataMember]
    public List<InImage> Rules { get; } = new();

    /// <summary>
    /// Clears and refills the existing list instead of replacing it, so references already held to
    /// Rules stay valid.
    /// </summary>
    public void Update(PreProcess src) {
        LackingImagesStrategy = src.LackingImagesStrategy;
        Rules.Clear();
        Rules.AddRange(src.Rules);
    }
}

public static class PreProcessExtensions {
    public static PreProcessDto ToProject(this PreProcess preprocess)
        => new(
            preprocess.LackingImagesStrategy,
            preprocess.Rules.ToImmutableList()
        );

    public static PreProcess ToTemplate(this PreProcessDto preProcessDto) {
        var preprocess = new PreProcess {
            LackingImagesStrategy = preProcessDto.LackingImagesStrategy
        };
        preprocess.Rules.AddRange(preProcessDto.Rules);
        return preprocess;
    }
    
    public static PrjDataPreProcess ToPrjData(this PreProcess preprocess) {
        var prjData = new PrjDataPreProcess {
            LackingImagesStrategy = preprocess.LackingImagesStrategy
        };
        foreach (var r in preprocess.Rules) {
            prjData.Rules.Add(r.ToXmlModel());
        }
        return prjData;
    }
    
    public static PreProcess ToTemplate(this PrjDataPreProcess prjData) {
        var preprocess = new PreProcess {
            LackingImagesStrategy = prjData.LackingImagesStrategy
        };
        preprocess.Rules.AddRange(prjData.Rules.Select(InImage.FromXmlModel));
        return preprocess;
    }
}
