using System;
using Photoshop;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using System.IO;
using SysIO = System.IO.File;
using Microsoft.ApplicationInsights;
using PhotoTestTool2.Core;
using PhotoTestTool2.Project.Xml;

namespace PhotoTestTool2.Project
{
    /// <summary>
    /// Builds detector settings from the project-wide defaults in ProjectData.
    /// </summary>
    public class DefaultDetectorVersionProvider: IDetectorVersionProvider
    {
        /// <summary>
        /// Получает информацию о детекторе.
        /// </summary>
        /// <param name="detectorType">Вид детектора.</param>
        /// <returns>Подробности о детекторе.</returns>
        public DetectorSettings GetDetectorSettings(DynamicMaskType detectorType)
        {
            return GetDetectorSettings(detectorType.MaskKind);
        }
        /// <summary>
        /// Получает информацию о детекторе.
        /// </summary>
        /// <param name="detectorKind">Вид детектора.</param>
        /// <returns>Подробности о детекторе.</returns>
        public DetectorSettings GetDetectorSettings(DynamicMaskKind detectorKind)
        {
            // A new DetectorSettings is made on each call. Its AdditionalSettings is the same
            // object as the default element's when that one is set, so changes to it reach the
            // defaults too.
            return new DetectorSettings(ProjectData.DefaultProjectDetectorsSettings[detectorKind]);
        }
    }

    /// <summary>
    /// Атомарная модель настроек детектора
    /// </summary>
    public class DetectorSettings
    {
        /// <summary>
        /// Вид детектора.
        /// </summary>
        public DynamicMaskKind MaskKind { get; set; }
        /// <summary>
        /// Версия детектора.
        /// </summary>
        public int Version { get; set; }
        /// <summary>
        /// Дополнительные настройки.
        /// </summary>
        public DetectorAdditionalSettings AdditionalSettings { get; set; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="maskKind">Вид детектора.</param>
        /// <param name="version">Версия детектора.</param>
        public DetectorSettings(DynamicMaskKind maskKind, int version)
        {
            // Unlike the element constructor, this leaves AdditionalSettings null; no
            // kind-specific defaults are filled in.
            MaskKind = maskKind;
            Version = version;
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="settings">Параметры для копирования</param>
        public DetectorSettings(DetectorVersionElement settings)
        {
            MaskKind = settings.MaskKind;
            Version = settings.Version;
            // Must run after MaskKind is assigned, because the defaults are chosen by MaskKind.
            SetAdditionalSettingsOrDefaults(settings.AdditionalSettings);
        }

        void SetAdditionalSettingsOrDefaults(DetectorAdditionalSettings additionalSettings)
        {
            if (additionalSettings != null)
            {
                // Keeps the element's instance as is, without copying it.
                AdditionalSettings = additionalSettings;
            }
            else
            {
                // Only SKIN and FACE have default settings. Other kinds stay null.
                AdditionalSettings = MaskKind switch
                {
                    DynamicMaskKind.SKIN => new SkinDetectorAdditionalSettings(),
                    DynamicMaskKind.FACE => new FaceDetectorAdditionalSettings(),
                    _ => null,
                };
            }
        }

        /// <summary>
        /// Сравнивает с другими настройками.
        /// </summary>
        /// <param name="other">Другие настройки для сравнения.</param>
        /// <returns></returns>
        public bool SettingsEquals(DetectorSettings other)
        {
            // If this side has settings, they are compared with the other's. Otherwise the other's
            // settings are compared with null. Both null counts as equal. other must not be null.
            return MaskKind == other.MaskKind &&
                Version == other.Version &&
                (AdditionalSettings?.SettingsEquals(other.AdditionalSettings) ?? other.AdditionalSettings?.SettingsEquals(AdditionalSettings) ?? true);
        }

        /// <summary>
        /// Создает копию настроек.
        /// </summary>
        /// <returns>Копия настроек.</returns>
        public DetectorSettings Clone()
        {
            // MemberwiseClone copies MaskKind and Version. The next line replaces the shared
            // AdditionalSettings reference so the copy does not share it.
            DetectorSettings result = MemberwiseClone() as DetectorSettings;
            result.AdditionalSettings = AdditionalSettings?.Clone();
            return result;
        }

        /// <summary>
        /// Converts to xml model.
        /// </summary>
        /// <returns></returns>
        public DetectorVersionElement ToXmlModel()
        {
            // The xml model receives this AdditionalSettings reference, not a copy.
            return new DetectorVersionElement(MaskKind, Version)
            {
                AdditionalSettings = AdditionalSettings,
            };
        }
    }
}
