/*
 * Extends the common position editor UI with a face position mode that can be read and set.
 */
namespace PhotoTestTool2.PositionEditors.FaceEditor
{
    public interface IFacePositionEditorUI : IPositionEditorCommonUI
    {
        Methods.SQMethodFaceInsertion.FacePositionMode PositionMode { get; set; }
    }
}
