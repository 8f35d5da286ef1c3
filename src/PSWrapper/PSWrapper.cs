/*
 * Declares the plugin command channel and the status and command codes the executer shares, plus a
 * four-character code packer.
 */
namespace PSWrapper;

/// <summary>
/// SendCommand returns the plugin's status and message; the executer treats status zero as success.
/// </summary>
public interface IJSXPluginCommandExecuter
{
    JSXPluginCommandResult SendCommand(int command, string code);
    bool IsBase64EncodingRequired(string jsxCode);
}

public static class PSWrapper
{
    public const int kSPNoError = 0;
    public const int kSPBadParameterError = 0x5061726D;//'Parm'
    public const int kSPOutOfMemoryError = -148;

    public const int kJSScriptExecutionError =   0x53634572; //'ScEr' 
    public const int kJSScriptInternalError =    0x53634945; //'ScIE'
    public const int kJSScriptGeneralError =     0x53634772; //'ScGr' 
    public const int kJSScriptCantCreateEngine = 0x5363434A; //'ScCJ'
    public const int kJSScriptBadEnginReference =0x53634252; //'ScBR'
    public const int kJSScriptLanguageNotSupported =0x53632173; //'Sc!s'
    public const int kJSBufferTooSmall =         0x53627473; //'Sbts'
    public const int kPluginErrEngineDoesNotExist = 0x566E6A65; //'Vnje'
    public const int kPluginErrEngineAlreadyExist = 0x566A6565; //'Vjee'

    /// <summary>
    /// Passed as SendCommand's command argument; the executer's engine methods send 1 and 2, and
    /// its trampoline sends 5.
    /// </summary>
    public const int kPluginCmdCreateEngine = 1;
    public const int kPluginCmdDestroyEngine = 2;
    public const int kPluginCmdExecuteRaw = 3;
    public const int kPluginCmdExecuteB64 = 4;

    public const int kPlugInCommandListenSocket = 5;

    // PluginGUID
    public const string kPluginGUID = "d00bb1d3-be55-4de7-b1e9-c64fb14d0404";
 
    /// <summary>
    /// Packs the first four characters big-endian, with the first in the top byte, so "ABCD" gives
    /// 0x41424344. Needs at least four characters; any after the fourth are ignored.
    /// </summary>
    public static uint CharIDToTypeID(string charId)
    {
        uint res = 0;
        for (int i = 0; i < 4; i++)
        {
            res = res << 8;
            //latin only in this case
            res |= charId[i];
        }
        return res;
    }
}
