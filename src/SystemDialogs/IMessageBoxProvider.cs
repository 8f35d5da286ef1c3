using System.Diagnostics.CodeAnalysis;

namespace SystemDialogs;

/// <summary>
/// Indicates button that user used to close message box
/// </summary>
public enum UserResponse
{
    /// <summary>
    /// Ok button
    /// </summary>
    Ok,
    /// <summary>
    /// Yes button
    /// </summary>
    Yes,
    /// <summary>
    /// No button
    /// </summary>
    No,
    /// <summary>
    /// Cancel button
    /// </summary>
    Cancel,
    /// <summary>
    /// Abort button
    /// </summary>
    Abort,
    /// <summary>
    /// Retry button
    /// </summary>
    Retry,
    /// <summary>
    /// Ignore button
    /// </summary>
    Ignore,
    /// <summary>
    /// TryAgain button
    /// </summary>
    TryAgain,
    /// <summary>
    /// Continue button
    /// </summary>
    Continue,
    /// <summary>
    /// No button was used yet
    /// </summary>
    None,
    // Other spellings used by callers
    OK = Ok,
    /// <summary>
    /// Each alias is the same number as the member it names, so a switch may hold a case for only
    /// one of them. Inserting members above also shifts every alias.
    /// </summary>
    OKButton = Ok,
    /// <summary>
    /// Button1 here is the OK response (0). It shares its number with MessageDefaultButton.Button1
    /// but belongs to a different enum.
    /// </summary>
    Button1 = Ok,
    NO = No,
    CANCEL = Cancel,
    CancelBtn = Cancel,
    CancelButton = Cancel
}

/// <summary>
/// Indicates message type, including icon image and buttons that are displayed on the message box
/// </summary>
public enum MessageType
{
    /// <summary>
    /// No additional icon is shown
    /// </summary>
    Default,
    /// <summary>
    /// Message is warning
    /// </summary>
    Warning,
    /// <summary>
    /// Message is about error
    /// </summary>
    Error,
    /// <summary>
    /// Message is about unknown user choice
    /// </summary>
    Question,
    /// <summary>
    /// Message is informing about something
    /// </summary>
    Information,
    // Other spellings used by callers
    None = Default,
    /// <summary>
    /// MessageType.None above equals Default (0), unlike UserResponse.None (9) and
    /// UserResponseOption.None (7), which are members in their own right.
    /// </summary>
    NORMAL = Default,
    WARNING = Warning,
    ERROR = Error,
    /// <summary>
    /// Critical is the same value as Error (2), so nothing downstream can tell them apart.
    /// </summary>
    Critical = Error,
    QUESTION = Question,
    INFORMATION = Information,
    Informational = Information,
    Info = Information,
    INFO = Information
}

/// <summary>
/// Indicates set of buttons that will be displayed on the message box
/// </summary>
public enum UserResponseOption
{
    /// <summary>
    /// The message box displays an OK button
    /// </summary>
    Ok,
    /// <summary>
    /// The message box displays OK and Cancel buttons
    /// </summary>
    OkCancel,
    /// <summary>
    /// The message box displays Yes and No buttons
    /// </summary>
    YesNo,
    /// <summary>
    /// The message box displays Yes, No, and Cancel buttons
    /// </summary>
    YesNoCancel,
    /// <summary>
    /// The message box displays Cancel, Try Again, and Continue buttons
    /// </summary>
    CancelTryContinue,
    /// <summary>
    /// The message box displays Abort, Retry, and Ignore buttons
    /// </summary>
    AbortRetryIgnore,
    /// <summary>
    /// The message box displays Retry and Cancel buttons
    /// </summary>
    RetryCancel,
    /// <summary>
    /// No set of buttons chosen: the message box displays an OK button
    /// </summary>
    None,
    // Other spellings used by callers; OK | Cancel gives OKCancel
    OK = Ok,
    OKCancel = OkCancel,
    OK_CANCEL = OkCancel,
    /// <summary>
    /// UserResponseOption.Cancel is a button set equal to OkCancel (1), not the UserResponse.Cancel
    /// button (3). Casting between the two enums mixes these up.
    /// </summary>
    Cancel = OkCancel,
    StopCancel = OkCancel,
    YES_NO = YesNo,
    CancelTryAgainContinue = CancelTryContinue
}

/// <summary>
/// Indicates the button that is initially selected
/// </summary>
public enum MessageDefaultButton
{
    /// <summary>
    /// The first button on the message box is the default button
    /// </summary>
    Button1,
    /// <summary>
    /// The second button on the message box is the default button
    /// </summary>
    Button2,
    /// <summary>
    /// The third button on the message box is the default button
    /// </summary>
    Button3,
    // Other spellings used by callers
    Default = Button1,
    /// <summary>
    /// Default above and these aliases all equal Button1 (0), the value Show uses when
    /// defaultButton is omitted.
    /// </summary>
    BUTTON1 = Button1,
    FIRST = Button1,
    First = Button1,
    Btn1 = Button1,
    ButtonA = Button1,
    SECOND = Button2,
    /// <summary>
    /// No is Button2 (1), the place of No in YesNo. With YesNoCancel it still selects the second
    /// button, and it is not UserResponse.No (2).
    /// </summary>
    No = Button2
}

/// <summary>
/// Delegate for method to validate paths that user have selected through dialog options.<br />
/// Options passed as a parameter represents current set of selected options
/// </summary>
/// <param name="options">Current options for the dialog</param>
/// <param name="paths">Selected paths</param>
/// <param name="errorMessage">Error message if any</param>
/// <returns><c>true</c> if validation passed successfully</returns>
public delegate bool SelectFileValidate(
    SelectFileOptionsBase options,
    string[] paths,
    [NotNullWhen(false)] out string? errorMessage);

/// <summary>
/// Provides method for showing message box
/// </summary>
public interface IMessageBoxProvider
{
    /// <summary>
    /// Shows text message to the user
    /// </summary>
    /// <param name="text">Message text</param>
    /// <param name="caption">Caption of the message box</param>
    /// <param name="buttons">Buttons of the message box</param>
    /// <param name="icon">Additional icon of the message box</param>
    /// <param name="defaultButton">Default button of the message box</param>
    /// <param name="helpFilePath">Help file path</param>
    /// <returns>Button that user have used to close message box</returns>
    UserResponse Show(
        string text,
        string? caption = null,
        UserResponseOption buttons = UserResponseOption.Ok,
        MessageType icon = MessageType.Default,
        MessageDefaultButton defaultButton = MessageDefaultButton.Button1,
        string? helpFilePath = null);
}

/// <summary>
/// Provides method for showing paths in file explorer
/// </summary>
public interface IShowInExplorer
{
    /// <summary>
    /// Shows file path in file explorer application
    /// </summary>
    /// <param name="path">File or folder path to show in explorer</param>
    /// <param name="openTarget">Open target file instead of origin</param>
    void ShowInExplorer(string path, bool openTarget = false);
}
