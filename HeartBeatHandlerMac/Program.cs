namespace HeartbeatHandlerLib
{
    // The heartbeat helper's start: HeartBeatHandlerWrapper runs it with the program's pid and the port
    // it waits on; HbHandler.Run(args) is the entry point that HeartbeatHandlerLib wrote for it.
    public static class Program
    {
        public static void Main(string[] args)
        {
            // All argument handling happens in HbHandler.Run; args pass through unchanged.
            HbHandler.Run(args);
        }
    }
}
