using System.Text;
using NetMQ;
using NetMQ.Sockets;
using Photoshop.PhotoshopInterop;
using PSWrapper;
using Xunit;
using static PSWrapper.PSWrapper;

namespace TestToolMac.Tests;

// The JSX plug-in transport (PSWrapper's JSXPluginActionExecuter): every script the program sends to Photoshop
// goes through it, while the heartbeat helper (HeartBeatHandlerMac) watches that Photoshop answers.
public class JsxPluginTests
{
    // Photoshop's JSX plug-in as the executer reaches it: commands answered from fields; on "listen" it
    // serves the executer's sockets as the plug-in does: "ready", a reply per script, "Pong" to each
    // heartbeat "Ping", until "Stop". Hung: it reads but answers nothing, as a frozen Photoshop.
    private sealed class FakePlugin : IJSXPluginCommandExecuter
    {
        public int CreateEngineCode;
        public string CreateEngineMessage = "";
        /// <summary>
        /// By default every script succeeds with empty text.
        /// </summary>
        public Func<string, (int, string)> Reply = code => (0, "");
        /// <summary>
        /// Written by the thread serving Listen and read by the test thread, hence volatile.
        /// </summary>
        public volatile bool Hung;
        public volatile int Pings;

        public JSXPluginCommandResult SendCommand(int command, string code)
        {
            if (command == kPluginCmdCreateEngine)
                return new JSXPluginCommandResult(CreateEngineCode, CreateEngineMessage);
            if (command == kPlugInCommandListenSocket)
                Listen(code.Split('\t'));
            return new JSXPluginCommandResult(kSPNoError, "");
        }

        public bool IsBase64EncodingRequired(string jsxCode) => false;

        private void Listen(string[] args)
        {
            // The ">" prefix makes each socket connect to the executer's port rather than bind.
            using var scripts = new DealerSocket($">tcp://localhost:{args[1]}");
            using var heartbeat = new ResponseSocket($">tcp://localhost:{args[2]}");
            // Text goes over as UTF-16, starting with "ready".
            scripts.SendFrame(Encoding.Unicode.GetBytes("ready"));
            while (true)
            {
                // Each socket is polled for 20 ms in turn, so scripts and heartbeats are both
                // served.
                if (scripts.TryReceiveFrameBytes(TimeSpan.FromMilliseconds(20), out var frame))
                {
                    // Scripts arrive ending in a NUL that is not part of the code.
                    var code = Encoding.Unicode.GetString(frame).TrimEnd('\0');
                    if (code == "Stop")
                        return;
                    if (!Hung)
                    {
                        var (error, text) = Reply(code);
                        // A reply is two frames: the error code's bytes, then the NUL-terminated
                        // text.
                        scripts.SendMoreFrame(BitConverter.GetBytes(error)).SendFrame(Encoding.Unicode.GetBytes(text + "\0"));
                    }
                }
                // When hung, the Ping is not even read, so no Pong goes back.
                if (!Hung && heartbeat.TryReceiveFrameString(TimeSpan.FromMilliseconds(20), out _))
                {
                    Pings++;
                    heartbeat.SendFrame("Pong");
                }
            }
        }
    }

    private static JSXPluginActionExecuter Start(FakePlugin plugin)
    {
        var executer = new JSXPluginActionExecuter(plugin);
        executer.CreateEngine();
        return executer;
    }

    // A call that fails has already closed the sockets and ended the helper itself.
    private static void WithEngine(FakePlugin plugin, Action<JSXPluginActionExecuter> use)
    {
        var executer = Start(plugin);
        use(executer);
        executer.DestroyEngine();
    }

    [Fact]
    public void Execute_ReturnsThePluginsResult_WhileTheHeartbeatHelperPings()
    {
        var plugin = new FakePlugin { Reply = code => (0, code == "app.version;\n" ? "22.3.1" : "") };
        WithEngine(plugin, executer =>
        {
            var result = executer.Execute("app.version;\n");
            // A successful call carries no error and code 0.
            Assert.Equal(("22.3.1", null, 0), (result.Result, result.Error, result.ErrorCode));

            // The helper started beside the program pings the plug-in's heartbeat socket.
            var deadline = DateTime.UtcNow.AddSeconds(10);
            // Waits up to 10 seconds for the helper's first Ping.
            while (plugin.Pings == 0 && DateTime.UtcNow < deadline)
                Thread.Sleep(50);
            Assert.True(plugin.Pings > 0);
        });
    }

    // A script error comes back as its message, line number and line, in either order the plug-in writes them.
    [Theory]
    [InlineData("Error: x is undefined\rLine: 3\r->  x.foo();", "Error: x is undefined", 3, "->  x.foo();")]
    [InlineData("Error: bad\n->  y();\nLine: 7", "Error: bad", 7, "->  y();")]
    [InlineData("General Photoshop error", "General Photoshop error", -1, "doc.name;\n")]
    public void ScriptError_IsReadFromThePluginsReply(string reply, string error, int lineNumber, string line)
    {
        var plugin = new FakePlugin { Reply = _ => (kJSScriptExecutionError, reply) };
        WithEngine(plugin, executer =>
        {
            var result = executer.Execute("doc.name;\n");
            var ex = Assert.Throws<JSXEvalException>(() => InteropUtils.CheckResult(result));
            Assert.Equal((error, kJSScriptExecutionError, lineNumber, line), (ex.Message, ex.ErrorCode, ex.LineNumber, ex.LineOfCode));
        });
    }

    // Codes that mean the engine is gone or Photoshop failed end the call with their own message.
    [Theory]
    [InlineData(kPluginErrEngineDoesNotExist, "", "JSX engine does not exist. Maybe Photoshop was closed or crashed. Please, try again")]
    [InlineData(kSPBadParameterError, "wrong parameter", "wrong parameter")]
    [InlineData(kSPOutOfMemoryError, "", "[kSPOutOfMemoryError] Out of Memory")]
    public void FatalReply_Throws(int code, string reply, string message)
    {
        // No DestroyEngine: the fatal reply has already closed the engine.
        var executer = Start(new FakePlugin { Reply = _ => (code, reply) });
        var ex = Assert.Throws<PhotoshopInteropException>(() => executer.Execute("app.name;\n"));
        Assert.Equal((message, code), (ex.Message, ex.ErrorCode));
    }

    // An engine left from an earlier start is used as it is; an engine that cannot be made stops the start.
    [Theory]
    [InlineData(kPluginErrEngineAlreadyExist, null)]
    [InlineData(kJSScriptCantCreateEngine, "[kJSScriptCantCreateEngine] Engine cannot be created at this time")]
    public void CreateEngine_ReadsThePluginsAnswer(int code, string message)
    {
        var executer = new JSXPluginActionExecuter(new FakePlugin { CreateEngineCode = code });
        var ex = Record.Exception(executer.CreateEngine);
        Assert.Equal(message, ex?.Message);
    }

    // Photoshop frozen: no reply and no "Pong". The helper gives up, exits, and the waiting call fails
    // instead of hanging.
    [Fact]
    public void FrozenPhotoshop_EndsTheWaitingCall()
    {
        var executer = Start(new FakePlugin { Hung = true });
        var ex = Assert.Throws<PhotoshopInteropException>(() => executer.Execute("app.name;\n"));
        // The call ends with the helper's "HB stop" instead of a script result.
        Assert.Equal("HB stop", ex.Message);
    }
}
