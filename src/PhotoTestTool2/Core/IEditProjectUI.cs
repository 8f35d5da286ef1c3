/*
 * Declares what an edit-project UI must offer: a dialog returning the user's response, flags about
 * template updating and validity, and two follow-up questions to the user.
 */
namespace PhotoTestTool2.Core;

public interface IEditProjectUI
{
    public struct EditProjectResult
    {
        public bool Success { get; set; }
        public bool ShouldDropParsedTemplateData { get; set; }
        public bool ShouldResetTemplateAndUIState { get; set; }
    }

    public SystemDialogs.UserResponse ShowDialog();

    public bool ShouldUpdateTemplate { get; }
    public bool TemplateIsInvalid { get; }

    public bool AskToDisableAnimation();

    public int? AskUserForFrameIndexToKeep(int framesCount);
}
