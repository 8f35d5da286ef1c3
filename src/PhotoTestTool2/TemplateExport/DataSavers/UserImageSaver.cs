/*
 * UserImageSaver pairs the inherited persistent-id handling for user images with a CustomDataSaver
 * over the project's UserImageInfo models, keyed by each user image's persistent id. Saving,
 * restoring and validating a frame are passed to that inner saver unchanged. UpdateUserImageInfo
 * adds the model of a single user image to its document frame without going through a whole-frame
 * save.
 */
using Photoshop;
using PhotoTestTool2.Core;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;

namespace PhotoTestTool2.TemplateExport.DataSavers
{
    /// <summary>
    /// Persistent ids of the user images, and their data kept in the project file: photo index, layout,
    /// mask detection settings, dynamic mask and dynamic position.
    /// </summary>
    public class UserImageSaver : PersistentIdSaver<TemplateUserImageInfo>, ICustomDataSaver
    {
        /// <summary>
        /// Reads and writes the document frame's UserImages list; it is set once in the constructor
        /// and reads the same orientation collection as the base class.
        /// </summary>
        readonly CustomDataSaver<UserImageInfo, ulong, TemplateUserImageInfo> customDataSaver;

        public UserImageSaver(Application app)
            : base(app, orientationInfo => orientationInfo.UserImages)
        {
            customDataSaver = new CustomDataSaver<UserImageInfo, ulong, TemplateUserImageInfo>(
                docFrame => docFrame.UserImages,
                orientationInfo => orientationInfo.UserImages
            );
        }

        /// <summary>
        /// Works from one user image alone: GetOrCreateDocumentFrame finds or creates the project's
        /// entry for that image's frame, and the image's current model is added to its UserImages.
        /// </summary>
        public static void UpdateUserImageInfo(TemplateUserImageInfo userImageInfo, Ptt2Project project)
        {
            CustomDataSaver.GetOrCreateDocumentFrame(userImageInfo, project)
                .UserImages.Add(userImageInfo.GetProjectXmlModel());
        }

        public void SaveToProject(TemplateFrameInfo templateFrame, Ptt2Project project) =>
            customDataSaver.SaveToProject(templateFrame, project);

        public void RestoreFromProject(Ptt2Project project, TemplateFrameInfo templateFrame) =>
            customDataSaver.RestoreFromProject(project, templateFrame);

        public string Validate(Ptt2Project project, TemplateFrameInfo templateFrame, PSDParseContext context) =>
            customDataSaver.Validate(project, templateFrame, context);
    }
}
