/*
 * Runs script code inside Photoshop through a host plugin, using plugin commands to set up the
 * engine and a NetMQ socket pair for each evaluation. The first Execute binds a dealer socket and
 * starts a heartbeat helper process. It then starts a trampoline thread whose plugin call hands
 * both ports to the plugin and blocks while the plugin serves requests; the plugin answers "ready"
 * before any code is sent. Each request is UTF-16 code with a NUL terminator, and each reply is an
 * error-code frame plus a UTF-16 text frame. The volatile stop flag is shared by Execute, the
 * teardown and the heartbeat: once it is set, a waiting or later Execute fails and tears down, so
 * the next one builds everything again unless the trampoline recorded an exception.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using NetMQ;
using NetMQ.Sockets;
using Photoshop.PhotoshopInterop;
using OperatingSystem = System.OperatingSystem;

namespace PSWrapper;

public class JSXPluginActionExecuter: IActionExecuter
{
    /// <summary>
    /// Sent to the plugin as "true" or "false" in the listen command, so a change only takes effect
    /// when the trampoline is next started.
    /// </summary>
    public bool JsxHostProgressIndicator { get; set; }

    /// <summary>
    /// Used as the error code of PhotoshopInteropException when a send fails or the stop flag ends
    /// a wait.
    /// </summary>
    private const int RPC_E_SERVERCALL_RETRYLATER = -2147417846;
    /// <summary>
    /// Read in loops on the Execute, heartbeat and output-event threads; volatile so that a set on
    /// one thread is seen by the others without locking. BreakJsxServer, a failing Execute and the
    /// heartbeat set it, and only ExecuteTrampoline clears it.
    /// </summary>
    private volatile bool stop = false;
    /// <summary>
    /// Holds a COMException from the trampoline's plugin call; nothing here clears it, so once it
    /// is set every later Execute rethrows it and DestroyEngine skips its plugin command.
    /// </summary>
    private volatile Exception? trampolineException = null;
    private readonly IJSXPluginCommandExecuter pluginComandExecuter;
    /// <summary>
    /// Bounds the requester's send, each receive attempt, the ready handshake and the Stop frame.
    /// </summary>
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
    /// <summary>
    /// Two zero bytes, the UTF-16 form of the NUL terminator appended to every request.
    /// </summary>
    private static readonly byte[] ZeroChar = Encoding.Unicode.GetBytes("\0");
    /// <summary>
    /// Splitting on both characters lets CRLF and a lone LF both separate lines of plugin error
    /// text.
    /// </summary>
    private static readonly char[] PluginMessageSplitChars = new[] { '\r', '\n' };

    public JSXPluginActionExecuter(IJSXPluginCommandExecuter pluginComandExecuter)
    {
        this.pluginComandExecuter = pluginComandExecuter;
    }
    
    /// <summary>
    /// Tears down any running listen loop first, so the trampoline's plugin call has returned
    /// before another plugin command is sent. An existing engine counts as success, so repeated
    /// calls don't throw. Other codes throw only when GetLastPluginFatalErrorMesssage maps them to
    /// a message, so kJSScriptExecutionError, for example, returns quietly.
    /// </summary>
    public void CreateEngine()
    {
        BreakJsxServer();

        var resTuple = pluginComandExecuter.SendCommand(PSWrapper.kPluginCmdCreateEngine, string.Empty);
        var pluginResCode = resTuple.ErrorCode;
        var pluginResMessage = resTuple.Message;

        if (pluginResCode == PSWrapper.kPluginErrEngineAlreadyExist)
            pluginResCode = PSWrapper.kSPNoError;
        if (pluginResCode != PSWrapper.kSPNoError)
        {
            var fatalMessage = GetLastPluginFatalErrorMesssage(pluginResCode, pluginResMessage);
            if (!string.IsNullOrEmpty(fatalMessage))
                throw new PhotoshopInteropException(fatalMessage, pluginResCode);
        }
    }

    /// <summary>
    /// Stops the listen loop first, as CreateEngine does. If the trampoline failed with a
    /// COMException, the destroy command is not sent and the method returns without error.
    /// </summary>
    public void DestroyEngine()
    {
        BreakJsxServer();
        
        if (trampolineException != null)
            return;

        var resTuple = pluginComandExecuter.SendCommand(PSWrapper.kPluginCmdDestroyEngine, string.Empty);
        var pluginResCode = resTuple.ErrorCode;
        var pluginResMessage = resTuple.Message;

        if (pluginResCode != PSWrapper.kSPNoError)
        {
            var fatalMessage = GetLastPluginFatalErrorMesssage(pluginResCode, pluginResMessage);
            if (!string.IsNullOrEmpty(fatalMessage))
                throw new PhotoshopInteropException(fatalMessage, pluginResCode);
        }

    }

    /// <summary>
    /// Starts or reuses the trampoline, then returns a result for both success and script errors.
    /// Only send failures, the stop flag, fatal plugin codes and malformed replies throw, and each
    /// of these first tears down the sockets and helper.
    /// </summary>
    public IExecutionResult Execute(string code)
    {
        ExecuteTrampoline();

        byte[] data;
        List<byte[]> receivedData;
        byte[] result;
        int errCode;
        string pluginResultStr;

        try
        {
            // Byte count plus two for the terminator: "ab" needs 4 bytes, so the buffer holds 6,
            // and the last two are zero.
            data = new byte[Encoding.Unicode.GetByteCount(code) + 2];
            Encoding.Unicode.GetBytes(code, 0, code.Length, data, 0);
            ZeroChar.CopyTo(data, data.Length - 2);

            var isSent = requester.TrySendFrame(Timeout, data);
            if (!isSent)
                throw new PhotoshopInteropException($"Can't send command: {code}", RPC_E_SERVERCALL_RETRYLATER);

            receivedData = new List<byte[]>(); 
            // Each receive waits up to Timeout and the loop retries, so a long-running script is
            // waited on until a reply arrives or the heartbeat or teardown sets stop.
            while (!stop)
            {
                var isReceived = requester.TryReceiveMultipartBytes(Timeout, ref receivedData, 2);
                if (isReceived)
                    break;
            }

            // Photoshop has crashed or engine is broken.
            if (stop)
                throw trampolineException ?? new PhotoshopInteropException("HB stop", RPC_E_SERVERCALL_RETRYLATER);
            
            // The first frame holds the 32-bit plugin status in machine byte order. The second is
            // UTF-16 text, and its last two bytes, the terminator, are dropped below.
            errCode = BitConverter.ToInt32(receivedData[0], 0);
            result = receivedData[1];

            pluginResultStr = Encoding.Unicode.GetString(result, 0, result.Length - 2);

            // ok
            if (errCode == 0)
                return new JSXPluginEvalResult(pluginResultStr, null, null, -1, errCode);

            // Fatal codes throw. Any other non-zero code is a script error whose text is parsed
            // into line number, message and source line; when the text lacks the three-line form,
            // the whole submitted code is used as the line.
            var fatalMessage = GetLastPluginFatalErrorMesssage(errCode, pluginResultStr);
            if (!string.IsNullOrEmpty(fatalMessage))
                throw new PhotoshopInteropException(fatalMessage, errCode);
                
            var parsed = ParseJSXErrorMessage(pluginResultStr);
            var lineNo = parsed.Item1;
            var error = parsed.Item2;
            var line = parsed.Item3 ?? code;

            return new JSXPluginEvalResult(null, error, line, lineNo, errCode);
        }
        catch
        {
            // Any failure, including a malformed reply, tears the connection down before the
            // original exception is rethrown unchanged. Errors from the teardown itself are
            // swallowed, and stop is set so that the receive loop and heartbeat see the broken
            // state.
            try
            {
                BreakJsxServer();
            }
            catch (Exception)
            {
            }

            stop = true;
            throw;
        }
    }

    // we have to create sockets and start HBHandler + trampoline here.
    private void ExecuteTrampoline()
    {
        // A live trampoline thread means the plugin is still serving the existing requester, so
        // nothing is rebuilt.
        if (trampolineThread?.IsAlive == true)
            return;

        if (trampolineException != null)
            throw trampolineException;
        
        // Disposing the old helper can set stop through its watch thread, so stop is cleared only
        // after the disposal.
        hbWrapper?.Dispose();
        stop = false;

        requester?.Dispose();
        requester = new DealerSocket();
        // Random port on all interfaces; the number is passed to the plugin so it can connect
        // back.
        var requesterPort = requester.BindRandomPort(@"tcp://*");

        // Prepare launches the helper and returns the port it reports; the trampoline starts after
        // this so that both ports can go into the listen command.
        hbWrapper = new HeartBeatHandlerWrapper(this);
        var hbPort = hbWrapper.Prepare();
        trampolineThread = new Thread(() => TrampolineThreadFunc(requesterPort, hbPort));
        trampolineThread.Name = "trampoline";
        trampolineThread.Start();

        // Receive ready.
        if (!requester.TryReceiveFrameString(Timeout, Encoding.Unicode, out var ready) || ready != "ready")
        {
            if (trampolineException != null)
                throw trampolineException;
            
            throw new PhotoshopInteropException("Ready not received", -1);
        }
        
        // The heartbeat loop starts only after the handshake succeeds.
        hbWrapper.Start();
    }

    // DebuggerNonUserCode for D_D debugging
    // SendCommand can freeze because of Modal dialogs in PS. Photoshop is not responding.
    [DebuggerNonUserCode]
    private void TrampolineThreadFunc(int requesterPort, int hbPort)
    {
        try
        {
            // Runs on its own thread because the listen command blocks for as long as the plugin
            // serves requests. The argument is tab-separated progress flag, requester port and
            // heartbeat port, e.g. "false\t50123\t50124". Only a COMException is caught and
            // recorded for ExecuteTrampoline and DestroyEngine.
            var pluginResTuple = pluginComandExecuter.SendCommand(PSWrapper.kPlugInCommandListenSocket, $"{(JsxHostProgressIndicator ? "true" : "false")}\t{requesterPort}\t{hbPort}");
            var pluginResCode = pluginResTuple.ErrorCode;
            var pluginResMessage = pluginResTuple.Message;

            if (pluginResCode != 0)
            {
                var fatalMessage = GetLastPluginFatalErrorMesssage(pluginResCode, pluginResMessage);
                if (!string.IsNullOrEmpty(fatalMessage))
                    throw new PhotoshopInteropException(fatalMessage, pluginResCode);

                throw new PhotoshopInteropException("error calling jsx host plugin: " + pluginResMessage, pluginResCode);
            }
        }
        catch (COMException ex)
        {
            trampolineException = ex;
        }
    }

    /// <summary>
    /// Sends a UTF-16 "Stop" frame, sets stop to end any waiting Execute and the heartbeat loop,
    /// and waits without a timeout for the trampoline's plugin call to return. It then releases the
    /// helper and requester. An exception at any step silently skips the remaining steps.
    /// </summary>
    private void BreakJsxServer()
    {
        try
        {
            requester?.TrySendFrame(Timeout, Encoding.Unicode.GetBytes("Stop"));
            stop = true;
            trampolineThread?.Join();
            hbWrapper?.Dispose();
            requester?.Dispose();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Returns a message only for codes treated as fatal; null lets the caller carry on. For
    /// kSPBadParameterError the plugin's own message is returned, so a null or empty message there
    /// is treated as non-fatal.
    /// </summary>
    private string? GetLastPluginFatalErrorMesssage(int pluginResCode, string pluginResMessage)
    {
        switch (pluginResCode)
        {
            case PSWrapper.kSPOutOfMemoryError:
                return "[kSPOutOfMemoryError] Out of Memory";
            case PSWrapper.kJSBufferTooSmall:
                return "[kJSBufferTooSmall] Buffer is too small error executing the script code";
            case PSWrapper.kJSScriptCantCreateEngine:
                return "[kJSScriptCantCreateEngine] Engine cannot be created at this time";
            case PSWrapper.kJSScriptBadEnginReference:
                return "[kJSScriptBadEnginReference] Engine reference is not valid";
            case PSWrapper.kJSScriptLanguageNotSupported:
                return "[kJSScriptLanguageNotSupported] Language is not supported";
            case PSWrapper.kSPBadParameterError:
                return pluginResMessage;
            case PSWrapper.kPluginErrEngineDoesNotExist:
                return "JSX engine does not exist. Maybe Photoshop was closed or crashed. Please, try again";
        }

        return null;
    }

    /// <summary>
    /// Expects exactly three non-empty lines: the error text, then a line-number line and a "-&gt;"
    /// source line in either order. For example, "Err\nLine: 12\n-&gt; x()" gives (12, "Err",
    /// "-&gt; x()"). Any other line count returns (-1, whole text, null). A number line without a
    /// space, or with a non-numeric second word, throws, and Execute treats that as a failure.
    /// </summary>
    private Tuple<int, string, string?> ParseJSXErrorMessage(string pluginResMessage)
    {
        var split = pluginResMessage.Split(PluginMessageSplitChars, StringSplitOptions.RemoveEmptyEntries);
        
        if (split is not { Length: 3 })
        {
            return new Tuple<int, string, string?>(-1, pluginResMessage, null);
        }
        
        var error = split[0];
        var line = split[2].StartsWith("->") ? split[2] : split[1];
        var lineNo = Convert.ToInt32(split[2].StartsWith("->") ? split[1].Split(' ')[1] : split[2].Split(' ')[1]);
                    
        return new Tuple<int, string, string?>(lineNo, error, line);
    }

    /// <summary>
    /// Created by ExecuteTrampoline and released by BreakJsxServer but never reset to null, so the
    /// IsAlive check and null-conditional calls see the last instances.
    /// </summary>
    private NetMQ.Sockets.DealerSocket? requester;
    private HeartBeatHandlerWrapper? hbWrapper;
    private Thread? trampolineThread;

    /// <summary>
    /// Watches a helper process that is given this process's ID and a socket port. The helper
    /// reports its own port back and then writes "Pong" lines to standard output; any other line,
    /// the end of output or the helper's exit sets the owner's stop flag. Call Prepare and then
    /// Start, each at most once, then Dispose.
    /// </summary>
    private class HeartBeatHandlerWrapper
    {
        /// <summary>
        /// Resolved once, by the static constructor, for the current platform.
        /// </summary>
        private static readonly string HeartbeatHandlerPath;
        /// <summary>
        /// Zero until Prepare receives the helper's port; Port relies on that zero to detect a
        /// missing Prepare.
        /// </summary>
        private int port;

        private Process? process;
        private readonly DealerSocket socket = new();
        private readonly JSXPluginActionExecuter owner;
        /// <summary>
        /// Set to 1 atomically by Start, so a second call fails.
        /// </summary>
        private volatile int started;
        private volatile bool disposed;
        private Thread? hbThread;

        public int Port
        {
            get
            {
                if (port == 0)
                    throw new NullReferenceException("Call Prepare() first.");

                return port;
            }
        }

        /// <summary>
        /// On macOS or Linux the bundle under ../SharedSupport is preferred, falling back to a
        /// bundle beside the base directory whose existence is not checked. Any other platform
        /// throws here, which surfaces as a type initialization failure on first use.
        /// </summary>
        static HeartBeatHandlerWrapper()
        {
            var baseDirectory = AppContext.BaseDirectory;
            
            if (OperatingSystem.IsMacOS() || OperatingSystem.IsLinux())
            {
                HeartbeatHandlerPath = 
                    Path.GetFullPath(
                        Path.Combine(baseDirectory, "./../SharedSupport/HeartBeatHandlerMac.app/Contents/MacOS/HeartBeatHandlerMac"));

                if (!File.Exists(HeartbeatHandlerPath))
                {
                    HeartbeatHandlerPath = 
                        Path.GetFullPath(
                            Path.Combine(baseDirectory, "./HeartBeatHandlerMac.app/Contents/MacOS/HeartBeatHandlerMac"));    
                }
                
            }
            else if (OperatingSystem.IsWindows())
            {
                HeartbeatHandlerPath = Path.GetFullPath(Path.Combine(baseDirectory, "./HeartBeatHandlerWin.exe"));
            }
            else
                throw new PlatformNotSupportedException();
        }

        public HeartBeatHandlerWrapper(JSXPluginActionExecuter owner)
        {
            this.owner = owner;
        }

        public int Prepare()
        {
            ThrowIfDisposed();
            
            if (process != null)
                throw new InvalidOperationException("Object already prepared or preparing.");

            // The locally bound port goes to the helper on its command line after the process ID,
            // e.g. "1234 50200". Prepare instead returns the port the helper sends back.
            var hbSocket = socket.BindRandomPort("tcp://*");
            var pid = Process.GetCurrentProcess().Id;
            
            var psi = new ProcessStartInfo(
                // We need to listen PID of the plugin; Photoshop has own PID and will not crash.
                HeartbeatHandlerPath, string.Join(" ", pid, hbSocket))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true, //not supported for shell execute option
                RedirectStandardInput = false,
                CreateNoWindow = true,
                StandardOutputEncoding = Encoding.UTF8,
                WindowStyle = ProcessWindowStyle.Hidden
            };
            
            // Process CTOR forces to have some defaults.
            process = new Process { StartInfo = psi, EnableRaisingEvents = true };
            // The event fires with null Data when the stream ends, so the helper exiting also sets
            // stop, as does any line other than "Pong".
            process.OutputDataReceived += (o, e) =>
            {
                if (e.Data == null || e.Data != "Pong")
                {
                    owner.stop = true;
                }
            };

            try
            {
                process.Start();
                process.BeginOutputReadLine();
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                throw new InvalidOperationException($"Can't run hb handler process. Details: {ex.Message}", ex);
            }

            // The 5-second wait is separate from the owner's Timeout; int.Parse throws on a
            // non-numeric reply.
            var isReceivedPort = socket.TryReceiveFrameString(TimeSpan.FromSeconds(5), out var strPort);
            if (!isReceivedPort)
                throw new InvalidOperationException("Can't receive hb endpoint from process.");
            
            port = int.Parse(strPort);
            return Port;
        }

        public void Start()
        {
            ThrowIfDisposed();

            if (process == null)
                throw new InvalidOperationException("Call prepare first, process is null.");

            // Only one caller can see 0 and go on; any other gets the exception.
            if (Interlocked.CompareExchange(ref started, 1, 0) == 1)
                throw new InvalidOperationException("Already started.");

            hbThread = new Thread(HeartbeatHandler) { Name = "Heartbeat" };
            hbThread.Start();
            
            // The watch thread is already running when "ready" is sent, so if the send fails it
            // keeps polling until stop is set.
            var isSentReady = socket.TrySendFrame(TimeSpan.FromSeconds(5), "ready");
            if (!isSentReady)
                throw new InvalidOperationException("Can't send start hb loop.");
        }

        // DebuggerNonUserCode for D_D debugging
        [DebuggerNonUserCode]
        private void HeartbeatHandler()
        {
            // Polls in 5-second steps. An exit seen while stop is still clear counts as a crash
            // and sets it; once stop is set the helper is killed and the loop ends. process is
            // non-null because Start checked it.
            while (!owner.stop)
            {
                if (process!.WaitForExit(5000) && !owner.stop)
                {
                    // Process was not closed by user command. Photoshop has crashed, or pipe was broken.
                    owner.stop = true; // Photoshop has crashed or were closed.
                }

                if (owner.stop)
                {
                    KillProcess();
                }
            }
        }

        /// <summary>
        /// Errors from killing or waiting, such as for a helper that has already exited, are
        /// ignored so that teardown continues.
        /// </summary>
        private void KillProcess()
        {
            try
            {
                process?.Kill();
                // the output's end is read once the helper is gone, before the executer may start anew
                process?.WaitForExit();
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
            }
            catch (System.InvalidOperationException ex)
            {
            }
        }

        private void ThrowIfDisposed()
        {
            if (disposed)
                throw new ObjectDisposedException("HeartbeatHandler");
        }
        
        /// <summary>
        /// Killing the helper first lets the watch thread finish: its wait returns, it sets stop if
        /// stop is still clear, and its loop ends, so Join returns. Zero linger drops unsent
        /// frames, so closing the socket doesn't wait. Repeated calls return at once.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
                return;
            
            KillProcess();

            try
            {
                hbThread?.Join();
            }
            catch (ThreadStartException ex)
            {
            }

            process?.Dispose();
            socket.Options.Linger = TimeSpan.Zero;
            socket.Dispose();
            disposed = true;
        }
    }
}
