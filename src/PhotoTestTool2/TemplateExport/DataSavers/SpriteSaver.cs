/*
 * SpriteSaver combines the id handling it inherits from PersistentIdSaver with a CustomDataSaver
 * over the project's Sprite models. Saving and restoring go through that inner saver, and
 * restoring then fills in the bounds, from the open PSD, of any sticker whose bounds stayed empty.
 * Validate runs against the parsed PSD and walks each orientation of the frame, groups first and
 * then the stickers outside any group. It collects names into three lists and joins them into one
 * message, which is empty when nothing had to change. FindDocument from the base class picks the
 * PSD, and where it finds none the sticker or group is left as it is.
 */
using System.Text;
using GeometryPrimitives;
using Photoshop;
using PhotoTestTool2.Core;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Project;
using PhotoTestTool2.Properties;
using Sprite = PhotoTestTool2.Project.Xml.Sprite;

namespace PhotoTestTool2.TemplateExport.DataSavers
{
    /// <summary>
    /// Persistent ids of the stickers, and their bounds kept in the project file (the sticker editor may
    /// have changed them). A sticker the project knows nothing of takes its bounds from the PSD. On
    /// validation the linked stickers of a group are given the group's common bounds again where they
    /// went apart, and a sticker whose bounds left the canvas takes the PSD's; the user is told of both,
    /// and of the rasterizations that place the changed stickers.
    /// </summary>
    public class SpriteSaver : PersistentIdSaver<TemplateSpriteInfo>, ICustomDataSaver
    {
        /// <summary>
        /// The project-file half of the saver: it reads and writes the document frame's Sprites
        /// list, with each model keyed by the sticker's persistent id.
        /// </summary>
        readonly CustomDataSaver<Sprite, ulong, TemplateSpriteInfo> customDataSaver;

        /// <summary>
        /// The base and the inner saver read the same orientation Sprites collection, so the ids
        /// and the project data cover the same stickers.
        /// </summary>
        public SpriteSaver(Application app)
            : base(app, orientationInfo => orientationInfo.Sprites)
        {
            customDataSaver = new CustomDataSaver<Sprite, ulong, TemplateSpriteInfo>(
                docFrame => docFrame.Sprites,
                orientationInfo => orientationInfo.Sprites
            );
        }

        public void SaveToProject(TemplateFrameInfo templateFrame, Ptt2Project project) =>
            customDataSaver.SaveToProject(templateFrame, project);

        public void RestoreFromProject(Ptt2Project project, TemplateFrameInfo templateFrame)
        {
            customDataSaver.RestoreFromProject(project, templateFrame);

            foreach (var sprite in templateFrame.orientations.Values.SelectMany(x => x.Sprites))
            {
                // Zero width and zero height together are taken as bounds never set, as when the
                // project held no model for this sticker; a sticker with only one zero side keeps
                // its bounds.
                if (sprite.Bounds.Width == 0 && sprite.Bounds.Height == 0)
                {
                    Document? doc = FindDocument(sprite);
                    if (doc != null)
                    {
                        // This is done only when a document is found; otherwise the bounds stay
                        // zero until a later restore.
                        sprite.Bounds = sprite.GetBoundsFromPSD(doc);
                    }
                }
            }
        }

        public string Validate(Ptt2Project project, TemplateFrameInfo templateFrame, PSDParseContext context)
        {
            var groupBoundsErrors = new List<string>();
            var groupRasterizationErrors = new List<string>();
            var stickerBoundsErrors = new List<string>();

            foreach (var orientationInfo in templateFrame.orientations.Values)
            {
                foreach (var group in orientationInfo.SpriteGroups)
                {
                    var first = group.Sprites.FirstOrDefault();
                    // A group with no stickers, or one whose stickers all have bounds equal by
                    // ReallyEquals, needs nothing. If one of three stickers moved by a pixel, not
                    // all are equal and the whole group is reset.
                    if (first == null || group.Sprites.All(x => x.Bounds.ReallyEquals(first.Bounds)))
                        continue;

                    // The first sticker's document stands for the whole group; when none is open
                    // the group is skipped and nothing is reported for it.
                    Document? doc = FindDocument(first);
                    if (doc == null)
                        continue;

                    group.UpdateBounds(doc);
                    group.BoundsWereChanged = true;

                    // One entry per reset group, naming its stickers joined by commas.
                    var names = string.Join(", ", group.Sprites.Select(x => x.Name));
                    groupBoundsErrors.Add(string.Format(StringResources.SpriteSaverErrGroupFmt1, names));

                    // These are the user images whose rasterization methods place one of this
                    // group's stickers, each named once, because what they place has just moved.
                    var rasterizations = orientationInfo.UserImages
                        .SelectMany(SQMethodRasterization.Select)
                        .Where(x => x.Sprite != null && group.Sprites.Contains(x.Sprite))
                        .Select(x => x.UserImage.Name)
                        .Distinct()
                        .ToList();
                    if (rasterizations.Count > 0)
                    {
                        groupRasterizationErrors.Add(string.Format(StringResources.SpriteSaverErrGroupFmt1,
                            string.Join(", ", rasterizations)));
                    }
                }

                // Only stickers outside any group are checked here; grouped ones were handled
                // above through their group's bounds.
                foreach (var sprite in orientationInfo.Sprites.Where(x => x.group == null))
                {
                    Document? doc = FindDocument(sprite);
                    // A sticker still inside the canvas, or one with no open document, keeps the
                    // bounds the project gave it.
                    if (doc == null || PhotoUtils.IsRectContainedInCanvas(sprite.Bounds, doc))
                        continue;

                    sprite.Bounds = sprite.GetBoundsFromPSD(doc);
                    stickerBoundsErrors.Add(sprite.Name);
                }
            }

            // The three sections appear in this order, each only if it has entries; with all lists
            // empty the result is an empty string, meaning there is nothing to tell the user.
            var result = new StringBuilder();
            AppendErrors(result, StringResources.SpriteSaverErrGroupBoundsHeader, groupBoundsErrors);
            AppendErrors(result, StringResources.SpriteSaverErrGroupRasterizationHeader, groupRasterizationErrors);
            AppendErrors(result, StringResources.SpriteSaverErrStickerBoundsHeader, stickerBoundsErrors);
            return result.ToString();
        }

        /// <summary>
        /// Writes the header line, then one line per entry; an empty list writes nothing, not even
        /// its header.
        /// </summary>
        private static void AppendErrors(StringBuilder result, string header, List<string> errors)
        {
            if (errors.Count == 0)
                return;

            result.AppendLine(header);
            foreach (var error in errors)
            {
                result.AppendLine(error);
            }
        }
    }
}
