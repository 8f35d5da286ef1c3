// Stands in for the project's JSX plug-in inside Photoshop (its binary is not in the source), as JSXPluginConnectionMac's
// command wrapper and PSWrapper's JSXPluginActionExecuter speak to it: the event kPluginGUID with the command
// (VmCM) and its argument (VmCD), answered with an error code (VmEC) and a message (VmRM). Commands:
// 1 create and 2 destroy the plug-in's script engine; 5 listen: connect to the executer's socket and the
// heartbeat helper's, answer each "Ping" with "Pong", say "ready", then run each script received in the
// engine and reply with its error code and result, until "Stop".
using System.Text;
using Jint;
using NetMQ;
using NetMQ.Sockets;

namespace Photoshop.Host;

/// <summary>The plug-in's event and codes (PSWrapper, the client's copy).</summary>
internal static class PsWrapper
{
    public const string PluginGuid = "d00bb1d3-be55-4de7-b1e9-c64fb14d0404";
    public const int kSPNoError = 0;
    public const int kSPBadParameterError = 0x5061726D; // 'Parm'
    public const int kJSScriptExecutionError = 0x53634572; // 'ScEr'
    public const int kPluginErrEngineDoesNotExist = 0x566E6A65; // 'Vnje'
    public const int kPluginErrEngineAlreadyExist = 0x566A6565; // 'Vjee'
}

internal sealed class JsxHostPlugIn(Application app)
{
    static readonly int Command = TypeIds.CharId("VmCM"), Argument = TypeIds.CharId("VmCD"),
        ErrorCode = TypeIds.CharId("VmEC"), Message = TypeIds.CharId("VmRM");
    static readonly byte[] Stop = Encoding.Unicode.GetBytes("Stop");
    // A client whose heartbeat helper has not pinged for this long is gone: the plug-in stops listening.
    static readonly TimeSpan HeartbeatLost = TimeSpan.FromSeconds(30);
    Engine? engine;

    public ActionDescriptor Execute(ActionDescriptor request)
    {
        var (code, message) = request.GetInteger(Command) switch
        {
            1 => CreateEngine(),
            2 => DestroyEngine(),
            5 => Listen(request.HasKey(Argument) ? request.GetString(Argument) : ""),
            var other => (PsWrapper.kSPBadParameterError, $"Unknown plug-in command {other}"),
        };
        var reply = new ActionDescriptor();
        reply.PutInteger(ErrorCode, code);
        if (message.Length > 0)
            reply.PutString(Message, message);
        return reply;
    }

    (int, string) CreateEngine()
    {
        if (engine is not null)
            return (PsWrapper.kPluginErrEngineAlreadyExist, "");
        engine = ExtendScript.Create(app);
        return (PsWrapper.kSPNoError, "");
    }

    (int, string) DestroyEngine()
    {
        if (engine is null)
            return (PsWrapper.kPluginErrEngineDoesNotExist, "");
        engine = null;
        return (PsWrapper.kSPNoError, "");
    }

    /// <summary>"progress indicator flag, script port, heartbeat port": serves the scripts until "Stop".</summary>
    (int, string) Listen(string argument)
    {
        var args = argument.Split('\t');
        if (args.Length != 3 || !int.TryParse(args[1], out var scriptsPort) || !int.TryParse(args[2], out var heartbeatPort))
            return (PsWrapper.kSPBadParameterError, "Bad listen argument: " + argument);
        if (engine is null)
            return (PsWrapper.kPluginErrEngineDoesNotExist, "");

        using var heartbeat = new HeartbeatResponder(heartbeatPort);
        using var scripts = new DealerSocket();
        scripts.Options.Linger = TimeSpan.Zero;
        scripts.Connect($"tcp://127.0.0.1:{scriptsPort}");
        scripts.SendFrame(Encoding.Unicode.GetBytes("ready"));
        while (true)
        {
            if (!scripts.TryReceiveFrameBytes(TimeSpan.FromSeconds(1), out var frame))
            {
                if (heartbeat.Silence > HeartbeatLost)
                    break;
                continue;
            }
            if (frame.AsSpan().SequenceEqual(Stop))
                break;
            var (error, text) = Run(Encoding.Unicode.GetString(frame).TrimEnd('\0'));
            scripts.SendMoreFrame(BitConverter.GetBytes(error)).SendFrame(Encoding.Unicode.GetBytes(text + "\0"));
        }
        return (PsWrapper.kSPNoError, "");
    }

    (int, string) Run(string script)
    {
        try
        {
            return (PsWrapper.kSPNoError, ExtendScript.Run(engine!, script));
        }
        catch (ScriptError e)
        {
            return (PsWrapper.kJSScriptExecutionError, $"{e.Message}\nLine: {e.Line}\n-> {e.Source}");
        }
    }

    /// <summary>Answers the heartbeat helper's "Ping" with "Pong" on a thread of its own while scripts run.</summary>
    sealed class HeartbeatResponder : IDisposable
    {
        readonly Thread thread;
        volatile bool stop;
        long lastPing = Environment.TickCount64;

        public HeartbeatResponder(int port)
        {
            thread = new Thread(() =>
            {
                using var socket = new ResponseSocket();
                socket.Options.Linger = TimeSpan.Zero;
                socket.Connect($"tcp://127.0.0.1:{port}");
                while (!stop)
                    if (socket.TryReceiveFrameString(TimeSpan.FromMilliseconds(200), out var ping))
                    {
                        Interlocked.Exchange(ref lastPing, Environment.TickCount64);
                        socket.SendFrame(ping == "Ping" ? "Pong" : "");
                    }
            }) { Name = "JSX plug-in heartbeat", IsBackground = true };
            thread.Start();
        }

        public TimeSpan Silence => TimeSpan.FromMilliseconds(Environment.TickCount64 - Interlocked.Read(ref lastPing));

        public void Dispose()
        {
            stop = true;
            thread.Join();
        }
    }
}
