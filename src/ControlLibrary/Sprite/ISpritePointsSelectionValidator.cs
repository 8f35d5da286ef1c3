/*
 * PanelType names the size and rotation panels, and Size is an alias of SizeBase. The validator
 * takes the selected face points and the panel type and returns a list of face points.
 */
using System.Collections.Generic;
using SpriteLib;

namespace ControlLibrary.Sprite
{
    public enum PanelType
    {
        SizeBase,
        Rotation,
        Size = SizeBase
    }

    public interface ISpritePointsSelectionValidator
    {
        List<FacePoint> ValidateSizeRotationPointSelection(List<FacePoint> selectedPoints, PanelType panelType);
    }
}
