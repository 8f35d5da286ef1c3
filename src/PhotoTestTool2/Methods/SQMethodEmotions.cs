/*
 * Declares an emotions processing method that the host finds through its attributes and that sends
 * four parameters: a model choice and three text value sets. The four properties are hidden from
 * the property grid and are edited together through the EditableParams struct, which carries its
 * own editors and converter. Every instance reports the FACE and FACE_REFINED masks as required
 * sources of points.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;
using System.Collections.Generic;
using System.ComponentModel;

namespace PhotoTestTool2.Methods
{
    [LocalizedDisplayName("MethodEmotions")]
    [Method(MethodName)]
    [MethodNeedS3Introp]
    public class SQMethodEmotions : SQMethodBase, IMaskRelated
    {
        public const string MethodName = "emotions";

        [LocalizedDisplayName("MethodEmotionsEditableParams")]
        public EditableParamsStruct EditableParams
        {
            // Returns a new struct copy on every read, so changing the returned value does nothing
            // until it is assigned back through the setter.
            get => new EditableParamsStruct
            { Model = Model, EmotionValues = EmotionValues, FaceValues = FaceValues, FaceAngles = FaceAngles };
            // Writes all four fields back in one go, which completes the edit round trip that the
            // getter starts.
            set
            {
                Model = value.Model;
                EmotionValues = value.EmotionValues;
                FaceValues = value.FaceValues;
                FaceAngles = value.FaceAngles;
            }
        }

        public enum Models
        {
            csam,
            Genesis2
        }

        [MethodParameter("model")]
        [Browsable(false)]
        public Models Model { get; set; }

        [MethodParameter("emotion_values")]
        [Browsable(false)]
        public string EmotionValues { get; set; }

        [MethodParameter("face_values")]
        [Browsable(false)]
        public string FaceValues { get; set; }

        [Browsable(false)]
        [MethodParameter("face_angles")]
        public string FaceAngles { get; set; }

        /// <summary>
        /// The two Editor attributes name different editor base types, so each UI host resolves
        /// only the editor that matches its own base type.
        /// </summary>
        [Editor("TestToolMac.EmotionsEditor.EmotionsEditorRunner, TestToolMac", "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
        [Editor("PhotoTestTool2.Methods.EditorWithForm`1[[PhotoTestTool2.CustomUI.EmotionValuesUiEditorForm, PhoToTestTool]], PhoToTestTool", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [TypeConverter(typeof(ClickToEditTypeConverter))]
        public struct EditableParamsStruct
        {
            public Models Model { get; set; }
            public string EmotionValues { get; set; }
            public string FaceValues { get; set; }
            public string FaceAngles { get; set; }
        }

        /// <summary>
        /// Defaults to the csam model and a single space in each value string.
        /// </summary>
        public SQMethodEmotions()
        {
            Model = Models.csam;
            EmotionValues = " ";
            FaceValues = " ";
            FaceAngles = " ";
        }

        /// <summary>
        /// Reports both masks on every call, whatever the current parameter values are.
        /// </summary>
        public IEnumerable<RelatedMaskInfo> GetRelatedMasks()
        {
            yield return new(TemplateExport.DynamicMaskKind.FACE, readOnly: false, required: true, RelatedMaskUsage.Points);
            yield return new(TemplateExport.DynamicMaskKind.FACE_REFINED, readOnly: false, required: true, RelatedMaskUsage.Points);
        }
    }
}
