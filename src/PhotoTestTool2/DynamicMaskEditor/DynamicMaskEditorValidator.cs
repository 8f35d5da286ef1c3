/*
 * Checks mask settings from the mask editors before they are accepted and reports problems through
 * optional IValidationActions callbacks. Both ValidateResult overloads run their stages in order
 * and return false at the first one that fails. Source visibility comes first. For geometry,
 * per-mask method checks and the face-segment selection follow. Where a dynamic position is
 * involved, a dependency-cycle check comes last, and its result goes through
 * ProcessPositionValidationResult. The checks themselves are delegated to
 * Validator3000DeluxeEdition, and this class turns their result codes into user messages.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.Xml;

#nullable enable

namespace PhotoTestTool2.DynamicMaskEditor
{
    public static class DynamicMaskEditorValidator
    {
        /// <summary>
        /// Builds the image's effective face special position and appends a SPECIAL_FACE mask from
        /// the edited parameters' source image, then validates that combined set. When actions is
        /// null, failures return false without any message.
        /// </summary>
        public static bool ValidateResult(Methods.SQMethodFaceInsertion.EditableParams result, TemplateUserImageInfo contextInstance, IValidationActions? actions = null)
        {
            DynamicPositionMaskInfo dynamicPosition = contextInstance
                .GetEffectiveDynamicPosition(DynamicPositionPart.FaceSpecialPosition);

            dynamicPosition.DynamicMasks.Add(
                    new DynamicMaskInfo(
                        result.SourceImageInfo, 
                            new DynamicMaskType(DynamicMaskKind.SPECIAL_FACE), 
                        false, 
                            DynamicMaskInfo.MaskBlendModeEnum.MULTIPLY, 
                        false)
                );

            if (!ValidateMaskSourcesVisibility(dynamicPosition, actions))
            {
                return false;
            }

            // Handed to the dependency check and then forwarded as cycleFound to the graph
            // display.
            var dependencies = new List<TemplateLayerInfoBase>();
            var res = Validator3000DeluxeEdition
                .ValidateDynamicPositionDependencies(contextInstance, dynamicPosition, dependencies);

            return ProcessPositionValidationResult(dynamicPosition, contextInstance, actions, res, dependencies);
        }

        public static bool ValidateResult(DynamicMaskGeometry result, EditorMode editorMode, TemplateLayerInfoBase contextInstance, IValidationActions actions)
        {
            if (!ValidateMaskSourcesVisibility(result, actions))
            {
                return false;
            }
            
            // Each mask yields two checks. Non-OK results are grouped by user image, so all
            // problems of one image are listed together in the message.
            var errors = result.DynamicMasks
                .SelectMany(x => ValidateDynamicMask(x)
                    .Select(t => (UserImage: x.UserImageInfo, MaskType: x.FilterType, ValidationResult: t)))
                .Where(x => x.ValidationResult != TemplateValidationResult.OK)
                .GroupBy(x => x.UserImage).ToArray();
            
            if (errors.Length > 0)
            {
                var sb = new StringBuilder();

                sb.AppendLine(PhotoTestTool2.Properties.StringResources.DynamicMaskUIEditorForm_ValidateResult_MaskIssuesText);

                foreach (var userImage in errors)
                {
                    foreach (var err in userImage)
                    {
                        sb.AppendFormat(PhotoTestTool2.Properties.StringResources
                                .DynamicMaskUIEditorForm_ValidateResult_MaskIssueMessageFmt,
                                userImage.Key.Name, GetValidationMessage(err.ValidationResult), err.MaskType.GetFriendlyName())
                            .AppendLine().AppendLine();
                    }
                }

                actions.ShowErrorMessage(sb.ToString());
                return false;
            }
            // A FACE_SEGMENTS mask with no segments selected is rejected. Each image name appears
            // once in the message, even if that image has several such masks.
            var invalidFacesMasks = result.DynamicMasks.Where(x =>
            {
                var dynamicMaskType = x.FilterType;
                return dynamicMaskType.MaskKind == DynamicMaskKind.FACE_SEGMENTS &&
                       dynamicMaskType.MaskParts == FaceSegments.None;
            }).ToList();
            if (invalidFacesMasks.Any())
            {
                string msg = PhotoTestTool2.Properties.StringResources.DynamicMaskUIEditorFormNoFacePartsSpecifedMsg +
                             System.Environment.NewLine;
                msg += string.Join(System.Environment.NewLine, invalidFacesMasks
                    .Select(x => x.UserImageInfo.Name).Distinct());                    
                actions.ShowErrorMessage(msg);
                return false;
            }

            // This stage runs only in position mode, where contextInstance must implement
            // IDynamicPositionTarget or the cast throws. The edited masks are added to the
            // effective position first, so the cycle check sees them in the dependency graph.
            if (editorMode == EditorMode.DynamicPositionEditor)
            {
                var dynamicPosition =
                    ((IDynamicPositionTarget)contextInstance).GetEffectiveDynamicPosition(
                        DynamicPositionPart.DynamicPosition);

                dynamicPosition.DynamicMasks.AddRange(result.DynamicMasks);

                var dependencies = new List<TemplateLayerInfoBase>();
                var res = PhotoTestTool2.Validator3000DeluxeEdition
                    .ValidateDynamicPositionDependencies(contextInstance as IDynamicPositionTarget, dynamicPosition,
                        dependencies);
                if (!ProcessPositionValidationResult(dynamicPosition, contextInstance, actions, res, dependencies))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Lazily yields the sticker-mask result first and then the local-mask result for one mask.
        /// </summary>
        private static IEnumerable<TemplateValidationResult> ValidateDynamicMask(DynamicMaskInfo x)
        {
            yield return Validator3000DeluxeEdition.ValidateStickerMasksSourcesMethods(x.UserImageInfo, x.FilterType);
            yield return Validator3000DeluxeEdition.ValidateLocalMaskSourceMethods(x.UserImageInfo, x.FilterType);
        }

        /// <summary>
        /// DynamicMaskWithDisabledSource gets its resource text. Any other non-OK code is shown by
        /// its name.
        /// </summary>
        private static bool ValidateMaskSourcesVisibility(DynamicMaskGeometry result, IValidationActions actions)
        {
            var validationResult = Validator3000DeluxeEdition.ValidateDynamicMasksSourcesVisibility(result);
            if (validationResult != TemplateValidationResult.OK)
            {
                string message;
                if (validationResult == TemplateValidationResult.DynamicMaskWithDisabledSource)
                {
                    message = PhotoTestTool2.Properties.StringResources.MainFormVMDynamicMaskWithDisabledSource;
                }
                else
                {
                    message = $"Unknown error: {validationResult}";
                }
                actions?.ShowErrorMessage(message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only a cyclic-dependency code gets a resource message. Every failure is shown through
        /// the dependency graph view with the layer and the collected list, not as a plain error
        /// message.
        /// </summary>
        private static bool ProcessPositionValidationResult(DynamicMaskGeometry result, TemplateLayerInfoBase? contextInstance, IValidationActions actions, TemplateValidationResult res, List<TemplateLayerInfoBase> cycleFound)
        {
            if (res != TemplateValidationResult.OK)
            {
                string message;
                if(res == TemplateValidationResult.DynamicPositionCyclicMasksDependencies)
                {
                    message = PhotoTestTool2.Properties.StringResources.DynamicPositionCyclicMasksDependenciesMessage;
                }
                else
                {
                    message = $"Unknown validation error: {res}";
                }
                actions?.ShowMasksDependencyGraph(result, contextInstance, message, cycleFound);
                return false;
            }

            return true;
        }

        public interface IValidationActions
        {
            void ShowErrorMessage(string message);

            void ShowMasksDependencyGraph(DynamicMaskGeometry result,
                TemplateLayerInfoBase? layer, string message, List<TemplateLayerInfoBase> cycleFound);
        }

        /// <summary>
        /// Codes without a mapping fall back to a fixed text.
        /// </summary>
        private static string GetValidationMessage(TemplateValidationResult validationResult)
        {
            return validationResult switch
            {
                TemplateValidationResult.StickerMaskNoRasterization =>
                    PhotoTestTool2.Properties.StringResources.InvalidStickerMaskNoRasterizations,
                TemplateValidationResult.StickerMaskInvalidMethodOrder =>
                    PhotoTestTool2.Properties.StringResources.InvalidStickerMaskMethods,
                TemplateValidationResult.LocalMaskNoMaskOnSource =>
                    PhotoTestTool2.Properties.StringResources.LocalMaskNoMaskOnSourceErrorMessage,
                _ => "Unknown error."
            };
        }
    }
}
