/*
 * Fallback localizer that names each point type by its enum member name and returns every caption
 * and tooltip as its own property name in angle brackets.
 */
using SpriteLib;


namespace ControlLibrary.Sprite
{
    public class DefaultSpriteFaceControlLocalizer : ISpriteFaceControlLocalizer
    {
        /// <summary>
        /// No translation happens here: the text is whatever ToString gives for the enum value.
        /// </summary>
        public string TextByFacePointType(PointType type)
            => type.ToString();

        public string PredefinedPositionHeader => @"<PredefinedPositionHeader>";
        public string ResetPositionButtonText => @"<ResetPositionButtonText>";
        public string SlidePositionCheckBoxText => @"<SlidePositionCheckBoxText>";
        public string SlidePositionCheckBoxTooltipText => @"<SlidePositionCheckBoxTooltipText>";
        public string PositionTabText => @"<PositionTabText>";
        public string SizeTabText => @"<SizeTabText>";
        public string RotationTabText => @"<RotationTabText>";
        public string ClickToChangeDirectionTooltipCaption => @"<ClickToChangeDirection>";
    }
}
