/*
 * Adapts a NoMetaSettings value for an editor. It offers one row per supported DynamicMaskKind,
 * flagged when that kind is in NoMetaDetectors, and builds a new NoMetaSettings from the edited
 * rows. The wrapped value is never modified. The constructor throws on null, and the cast throws
 * for any object that is not a NoMetaSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PhotoTestTool2.TemplateExport;

// ReSharper disable once CheckNamespace
namespace PhotoTestTool2;

public class NoMetaSettingsEditorHelper
{
    private readonly NoMetaSettings value;

    public NoMetaSettingsEditorHelper(object value)
    {
        ArgumentNullException.ThrowIfNull(value);

        this.value = (NoMetaSettings)value;
    }

    /// <summary>
    /// Kinds listed here never get a row in GetDataSourceData.
    /// </summary>
    private static readonly IReadOnlyList<DynamicMaskKind> unsupportedTypes =
    [
        DynamicMaskKind.NONE, DynamicMaskKind.STICKER, DynamicMaskKind.USERPHOTO, DynamicMaskKind.SKELETON,
        DynamicMaskKind.ANIMAL, DynamicMaskKind.SPECIAL_FACE, DynamicMaskKind.FACE_REFINED, DynamicMaskKind.LOCAL
    ];

    public IList<DetectorDisplayInfo> GetDataSourceData() =>
        DynamicMaskKindEnumerator.All.Except(unsupportedTypes).Select(maskKind => new DetectorDisplayInfo(
            maskKind, value.NoMetaDetectors.Contains(maskKind))).ToList();

    /// <summary>
    /// Keeps ImageIndex and rebuilds the detector set only from rows whose IgnoreMeta is set. As a
    /// result, an unsupported kind that was in the original set is dropped.
    /// </summary>
    public NoMetaSettings GetNewValue(IEnumerable<DetectorDisplayInfo> displayData) =>
        new(value.ImageIndex)
        {
            NoMetaDetectors = new SortedSet<DynamicMaskKind>(displayData
                .Where(x => x.IgnoreMeta).Select(x => x.MaskKind))
        };


    public class DetectorDisplayInfo
    {
        public DynamicMaskKind MaskKind { get; }

        public string DisplayName { get; }

        public bool IgnoreMeta { get; set; }

        public DetectorDisplayInfo(DynamicMaskKind maskKind, bool ignoreMeta)
        {
            MaskKind = maskKind;
            IgnoreMeta = ignoreMeta;

            DisplayName = MaskKind.GetFriendlyName();
        }
    }
}
