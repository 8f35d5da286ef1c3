/*
 * Changes a template user image to another user-image type, mainly by renaming its Photoshop layer
 * with the prefix of the new type. ConvertTo validates its arguments and the target type, then,
 * with ruler units in pixels and the target document temporarily active, locates the image's
 * layer. Converting from a non-face type to a face type also opens the layer's smart object and
 * fills it with face content if its face or correction color layer is missing. Errors from
 * locating the layer or editing the smart object are rethrown as UserImageConverterException, and
 * the keepers restore units, active document and active layer on exit.
 */
using System;
using Photoshop;
using PhotoTestTool2.Entities;
using PhotoTestTool2.GoogleAnalytics;
using PhotoTestTool2.Properties;
using static PhotoTestTool2.Entities.UserImage;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Carries converter failures to callers, wrapping the original export exception as the inner
    /// exception.
    /// </summary>
    [Serializable]
    public class UserImageConverterException : Exception
    {
        public UserImageConverterException() {}
        public UserImageConverterException( string message ) : base( message ) {}
        public UserImageConverterException( string message, Exception inner ) : base( message, inner ) {}
    }
    
    public static class UserImageConverter
    {
        public static void ConvertTo(Document doc, TemplateUserImageInfo ui, UserImageType newType)
        {
            // The feature event is sent before validation, so calls that then throw are counted
            // too.
            GA.FeatureEvent.Send("UserImageConverter.ConvertTo");
            
            if (ui == null)
            {
                throw new ArgumentNullException(nameof(ui));
            }
            
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            // Only these target types are accepted; any other value throws
            // ArgumentOutOfRangeException before Photoshop is touched.
            var convertableTypes = new[]
            {
                UserImageType.FIGURE, UserImageType.FRAME, UserImageType.FACE,
                UserImageType.DISPLACEMENT_MAP_FIGURE_CROPPED, UserImageType.DISPLACEMENT_MAP_FRAME,
                UserImageType.DISPLACEMENT_MAP_FIGURE, UserImageType.FIGURE_CROPPED,
                UserImageType.DISPLACEMENT_MAP_FIGURE_CROPPED, UserImageType.FIXED_RATIO_FRAME,
                UserImageType.FIXED_RATIO_FIGURE, UserImageType.FIXED_RATIO_FIGURE_CROPPED
            };
            if (!convertableTypes.Contains(newType))
            {
                throw new ArgumentOutOfRangeException(nameof(newType), newType, "Can't convert to specified target type.");
            }
            
            var app = doc.Application;
            // Units are set outermost and the active document inside it, so on exit the document
            // is restored first and the units last.
            using (new RulerUnitsKeeper(app, PsUnits.psPixels))
            {
                using (new ActiveDocKeeper(app))
                {
                    // Making doc active lets the layer lookup and the later commands act on this
                    // document rather than the one the user had open.
                    app.ActiveDocument = doc;

                    ArtLayer psLayer;
                    try
                    {
                        psLayer = ui.FindPsLayer(doc);
                    }
                    catch (PsExportException e)
                    {
                        // The localized suffix is appended to the lookup message to give the user
                        // further guidance.
                        throw new UserImageConverterException(e.Message + "\n" + 
                            StringResources.MainFormMBDMLayerNotFoundSuffix, e);
                    }

                    // Only a change from a non-face to a face type updates content; every other
                    // accepted change is a rename only.
                    if (UserImage.IsFaceType(newType) && !UserImage.IsFaceType(ui.UserImageType))
                    {
                        // if there is a composition error, the ps app and the selected layer may get corrupted
                        using (new ActiveLayerKeeper(doc, doc.ActiveLayerAsWrapper()))
                        {
                            // The smart-object editor below is created from the application, not
                            // from the layer, so the layer to edit is made active first.
                            doc.ActiveLayer = psLayer;
                            try
                            {
                                UpdateFSOContent(psLayer);
                            }
                            catch (PsExportException e)
                            {
                                throw new UserImageConverterException(e.Message, e);
                            }
                        }
                    }
                    
                    // The rename runs for every accepted conversion, after any content update.
                    psLayer.Name = GetNewName(psLayer, newType);
                }
            }
        }

        private static void UpdateFSOContent(ArtLayer layer)
        {
            // psSaveChanges makes the edits persist into the layer when the editor is disposed.
            using (var fso = new SmartObjectEditor(
                       layer.Application, PsSaveOptions.psSaveChanges, false))
            {
                // Fills only if either required layer is missing, so smart objects that already
                // have both are left unchanged.
                if (!FaceExport.IsFaceLayerPresent(fso.doc) || !FaceExport.IsCorrectionColorLayerPresent(fso.doc))
                {
                    FaceExport.FillFSO(fso.doc);
                }
            }
        }

        // user_image_01 -> face_user_image_01 / name_user_image_01
        private static string GetNewName(ArtLayer layer, UserImageType newType)
        {
            // Strips the current prefix from the layer name and prepends the prefix of the new
            // type.
            return UserImage.GetPrefix(newType) + UserImage.GetUnprefixedLayerName(layer.Name);
        }
    }
}
