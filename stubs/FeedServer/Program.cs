// Stand-in for the feed service and activity server that SmartBuddy.exe talks to (the real one
// can't be had): SOAP on http://localhost:8080/PokerFeedsService.asmx, the trial licence page on
// http://localhost:8080/Register.aspx and the activity socket on localhost:8082, all answered from
// a data file. It is also the licence server: it lets no login or licence request pass.
using System;
using System.IO;
using System.Threading;

namespace FeedServer
{
    static class Program
    {
        /// <summary>
        /// The one argument, if given, is the data file; the default is FeedData.xml beside the
        /// server.
        /// </summary>
        static void Main(string[] args)
        {
            string path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FeedData.xml");
            FeedData data = new FeedData(Path.GetFullPath(path));
            Thread activityThread = new Thread(new ActivityServer(data).Run);
            activityThread.IsBackground = true;
            activityThread.Start();
            new SoapServer(data).Run();
        }
    }
}
