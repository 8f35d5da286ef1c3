/*
 * Contract for the strings shown by the sprite face control: a label for each point type, plus
 * fixed captions for its header, reset button, slide checkbox and tooltip, and position, size and
 * rotation tabs.
 */
using SpriteLib;

namespace ControlLibrary.Sprite
{
    public interface ISpriteFaceControlLocalizer
    {
        string TextByFacePointType(PointType type);
        string PredefinedPositionHeader { get; }
        string ResetPositionButtonText { get; }
        string SlidePositionCheckBoxText { get; }
        string SlidePositionCheckBoxTooltipText { get; }
        string PositionTabText { get; }
        string SizeTabText { get; }
        string RotationTabText { get; }
        string ClickToChangeDirectionTooltipCaption { get; }
    }
}
