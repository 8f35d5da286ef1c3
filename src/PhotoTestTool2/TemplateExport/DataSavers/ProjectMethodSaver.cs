using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;

namespace PhotoTestTool2.TemplateExport.DataSavers
{
    /// <summary>
    /// Keeps the methods of the user images in the project file (a method list per user image, by its
    /// persistent id), and makes the methods again from it.
    /// </summary>
    public class ProjectMethodSaver : CustomDataSaver<MethodList, ulong, TemplateUserImageInfo>
    {
        /// <summary>
        /// Method lists sit in the project's document frame, and the user images are the layers
        /// they belong to.
        /// </summary>
        public ProjectMethodSaver()
            : base(docFrame => docFrame.MethodLists, orientationInfo => orientationInfo.UserImages)
        {
        }

        public static void UpdateMethodsInfo(TemplateUserImageInfo userImage, Ptt2Project project)
        {
            // Adds the image's list to the project's document frame for that image.
            CustomDataSaver.GetOrCreateDocumentFrame(userImage, project)
                .MethodLists.Add(((ICustomData<MethodList, ulong>)userImage).GetProjectXmlModel());
        }

        protected override bool RestoreLayerInfo(ICustomData<MethodList, ulong> info, DocumentFrame documentFrame)
        {
            // Any failure while remaking methods surfaces as MethodRestoreException. One that is
            // already of that type is rethrown, not wrapped again.
            try
            {
                return base.RestoreLayerInfo(info, documentFrame);
            }
            catch (MethodRestoreException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new MethodRestoreException(e);
            }
        }

        /// <summary>A method kept in the project could not be made again (its name or parameters are not understood).</summary>
        public class MethodRestoreException : Exception
        {
            /// <summary>
            /// Takes the inner exception's message as its own.
            /// </summary>
            public MethodRestoreException(Exception innerException)
                : base(innerException.Message, innerException)
            {
            }
        }
    }
}
