using System;
using System.Collections.Generic;
using System.Linq;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Project
{
    /// <summary>
    /// UI model for representing the detector version and its additional settings.
    /// </summary>
    public class DetectorVersionDisplayInfo
    {
        #region Inner classes

        /// <summary>
        /// Derived from Version element given from file
        /// </summary>
        public class VersionInfo
        {
            /// <summary>
            /// Version number
            /// </summary>
            public int Version { get; }

            /// <summary>
            /// Dispalyed text
            /// </summary>
            public string Text { get; }

            /// <summary>
            /// Additional settings.
            /// </summary>
            public AdditionalSettings AdditionalSettings { get; set; }

            /// <summary>
            /// Fix wpf binding problem.
            /// </summary>
            public VersionInfo Self => this;

            /// <summary>
            /// Reads settings.AdditionalSettings without a null check, so settings must not be
            /// null. Each VersionInfo gets its own UI wrapper built from the settings passed in.
            /// </summary>
            public VersionInfo(int version, string text, DetectorSettings settings)
            {
                Version = version;
                Text = text;
                AdditionalSettings = MapAdditionalSettings(settings.AdditionalSettings);
            }

            /// <summary>
            /// Method for concertation additional settings.
            /// </summary>
            private static AdditionalSettings MapAdditionalSettings(DetectorAdditionalSettings additionalSettings)
            {
                // Null, or any settings type other than skin or face, falls through to the shared
                // empty object.
                switch (additionalSettings)
                {
                    case SkinDetectorAdditionalSettings skin:
                        return new SkinAdditionalSettings(skin);
                    case FaceDetectorAdditionalSettings face:
                        return new FaceAdditionalSettings(face);
                    default:
                        // Every version without known settings gets this one instance. Its
                        // GetSettings returns null, so those versions hand back no additional
                        // settings.
                        return emptyAdditionalSettings;
                }
            }
            /// <summary>
            /// EmptyAdditionalSettings holds only a get-only text, so one instance can serve every
            /// VersionInfo.
            /// </summary>
            private static readonly EmptyAdditionalSettings emptyAdditionalSettings = new EmptyAdditionalSettings();
        }

        /// <summary>
        /// Base abstract class for additional settings
        /// </summary>
        public abstract class AdditionalSettings
        {
            /// <summary>
            /// Get typed detector additional settings.
            /// </summary>
            /// <returns></returns>
            public abstract DetectorAdditionalSettings GetSettings();
        }

        /// <summary>
        /// Empty object for not defined or missed additional settings.
        /// </summary>
        private class EmptyAdditionalSettings : AdditionalSettings
        {
            /// <summary>
            /// Property for attaching ui props to.
            /// </summary>
            [PhotoTestTool2.Localization.LocalizedDescription("EmptyAdditionalSettingsInformationText")]
            public string Info { get; } = StringResources.EmptyAdditionalSettingsInformationText;
            /// <summary>
            /// Null means the detector has no additional settings to write back.
            /// </summary>
            public override DetectorAdditionalSettings GetSettings() => null;
        }

        /// <summary>
        /// Additional settings for skin detectors. Mapped from sxml
        /// </summary>
        public class SkinAdditionalSettings : AdditionalSettings
        {
            /// <summary>
            /// Both flags start false.
            /// </summary>
            public SkinAdditionalSettings() { }

            public SkinAdditionalSettings(SkinDetectorAdditionalSettings skinSettings)
            {
                FillHoles = skinSettings.FillHoles;
                UploadModifiedMask = skinSettings.UploadModifiedMask;
            }

            /// <summary>
            /// Property for attaching ui props to.
            /// </summary>
            [LocalizedDisplayName("SkinAdditionalSettingsFillHoles")]
            [LocalizedDescription("SkinAdditionalSettingsFillHolesDesc")]
            public bool FillHoles { get; set; }

            /// <summary>
            /// Property for attaching ui props to.
            /// </summary>
            [LocalizedDisplayName("SkinAdditionalSettingsUploadMask")]
            [LocalizedDescription("SkinAdditionalSettingsUploadMaskDesc")]
            public bool UploadModifiedMask { get; set; }

            /// <summary>
            /// The covariant return gives callers the typed settings without a cast. A new object
            /// is built on each call, so editing the result does not change this UI model.
            /// </summary>
            public override SkinDetectorAdditionalSettings GetSettings()
            {
                return new SkinDetectorAdditionalSettings
                {
                    FillHoles = FillHoles,
                    UploadModifiedMask = UploadModifiedMask
                };
            }
        }

        /// <summary>
        /// Additional settings for face detectors. Mapped from sxml
        /// </summary>
        public class FaceAdditionalSettings : AdditionalSettings
        {
            /// <summary>
            /// Defaults: UploadMask false, MaxCount 1, RotateCanvas and Pyramide true.
            /// </summary>
            public FaceAdditionalSettings() { }

            public FaceAdditionalSettings(FaceDetectorAdditionalSettings faceSettings)
            {
                UploadMask = faceSettings.UploadMask;
                // This goes through the MaxCount range check. A stored count outside 1..9 makes
                // this constructor throw ArgumentOutOfRangeException.
                MaxCount = faceSettings.MaxCount;
                RotateCanvas = faceSettings.RotateCanvas;
                Pyramide = faceSettings.Pyramide;
            }

            /// <summary>
            /// Property for attaching ui props to.
            /// </summary>
            [LocalizedDisplayName("FaceAdditionalSettingsUploadMask")]
            [LocalizedDescription("FaceAdditionalSettingsUploadMaskDesc")]
            public bool UploadMask { get; set; }

            /// <summary>
            /// Property for attaching ui props to.
            /// </summary>
            [LocalizedDisplayName("FaceAdditionalSettingsMaxCount")]
            [LocalizedDescription("FaceAdditionalSettingsMaxCountDesc")]
            [LocalizedCategory("FaceAdditionalSettingsMultiFaceCategory")]
            public int MaxCount
            {
                get => maxCount;
                set
                {
                    // Accepts 1 through 9 inclusive. For example, 0 or 10 throws and maxCount
                    // keeps its previous value.
                    if (value < 1 || value > 9)
                    {
                        throw new ArgumentOutOfRangeException(nameof(value));
                    }
                    maxCount = value;
                }
            }
            /// <summary>
            /// Starts at 1 so a new object is inside the accepted range.
            /// </summary>
            int maxCount = 1;

            /// <summary>
            /// Property for attaching ui props to.
            /// </summary>
            [LocalizedDisplayName("FaceAdditionalSettingsRotateCanvas")]
            [LocalizedDescription("FaceAdditionalSettingsRotateCanvasDesc")]
            [LocalizedCategory("FaceAdditionalSettingsMultiFaceCategory")]
            public bool RotateCanvas { get; set; } = true;

            /// <summary>
            /// Property for attaching ui props to.
            /// </summary>
            [LocalizedDisplayName("FaceAdditionalSettingsPyramide")]
            [LocalizedDescription("FaceAdditionalSettingsPyramideDesc")]
            [LocalizedCategory("FaceAdditionalSettingsMultiFaceCategory")]
            public bool Pyramide { get; set; } = true;

            public override FaceDetectorAdditionalSettings GetSettings()
            {
                return new FaceDetectorAdditionalSettings
                {
                    UploadMask = UploadMask,
                    MaxCount = MaxCount,
                    RotateCanvas = RotateCanvas,
                    Pyramide = Pyramide
                };
            }
        }

        #endregion

        /// <summary>
        /// Property for attaching ui props to.
        /// </summary>
        public string Text => MaskKind.GetFriendlyName();

        /// <summary>
        /// Property for attaching ui props to.
        /// </summary>
        public DynamicMaskKind MaskKind { get; }

        /// <summary>
        /// Property for attaching ui props to.
        /// </summary>
        public VersionInfo Version { get; set; }

        /// <summary>
        /// Property for attaching ui props to.
        /// </summary>
        public IReadOnlyList<VersionInfo> AvailableVersions { get; }

        /// <summary>
        /// Throws InvalidOperationException from First if no entry in availableVersions has
        /// settings.Version.
        /// </summary>
        public DetectorVersionDisplayInfo(DetectorSettings settings, IReadOnlyList<VersionInfo> availableVersions)
        {
            MaskKind = settings.MaskKind;
            AvailableVersions = availableVersions;
            // The selected item is taken from the list itself. VersionInfo does not override
            // Equals, so Version stays reference-equal to one of AvailableVersions.
            Version = AvailableVersions.First(x => x.Version == settings.Version);
        }
    }
}
