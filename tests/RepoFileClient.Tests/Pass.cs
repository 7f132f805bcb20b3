/*
 * Starts a repository service on a free loopback port and shares it across one test class, and
 * wraps a MessageProcessing that runs over its own temporary out, in and sent folders. A Pass
 * clears the static event handlers and builds the processing in its constructor. Init then
 * connects it to the service, Write drops files into out, and Run starts one manual pass and polls
 * a condition until it holds or 30 seconds pass. Lines raised through the static
 * ProcessingInfoReceived event are gathered into a locked list that failed assertions print. Tests
 * run one at a time because these events are static.
 */
extern alias stub;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RepoFileClient.Tests
{
    /// <summary>
    /// The repository service stand-in on loopback, for one test class.
    /// </summary>
    public sealed class RepositoryFixture : IDisposable
    {
        /// <summary>
        /// The port is chosen when the field initializer runs, before the constructor starts the
        /// host on this URL.
        /// </summary>
        public readonly string Url = "http://127.0.0.1:" + FreePort() + "/RepositoryService/RepositoryService.svc";
        private readonly ServiceHost host;

        public RepositoryFixture()
        {
            // The host gets the repository PFX from the shared certs folder and organizations.xml
            // from the test output folder; it is kept so Dispose can close it.
            host = stub::RepositoryServiceStub.RepositoryService.Start(Url, Path.Combine(SignatureTests.Certs, "repo.pfx"), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "organizations.xml"));
        }

        public void Dispose()
        {
            host.Close();
        }

        /// <summary>
        /// Binding to port 0 makes the OS pick an unused port; the listener is stopped right away
        /// so the caller can bind that port itself.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>
    /// A MessageProcessing over fresh folders, as the form sets it up, and its log.
    /// </summary>
    internal sealed class Pass : IDisposable
    {
        /// <summary>
        /// The GUID in "N" format gives a separate rfc-prefixed folder for each Pass, so passes
        /// never see each other's files.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "rfc-" + Guid.NewGuid().ToString("N"));
        public readonly MessageProcessing Processing;
        private readonly List<string> log = new List<string>();

        public Pass(bool auto100Request = false, bool moveRejected = false, bool rollDate = false, bool showBeforeSend = false)
        {
            // Every MessageProcessing stays subscribed to the static callback event, and every form
            // to the preview event; only this one is to receive them.
            typeof(MessageProcessing).Assembly.GetType("RepoFileClient.CallbackService").GetField("CallbackReceived", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(MessageProcessing).GetField("NeedUserVerification", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Processing = new MessageProcessing();
            // The event is static, so Dispose must remove this handler or later passes would keep
            // writing into this log.
            MessageProcessing.ProcessingInfoReceived += Log;
            // Only out is created before setup; the paths go through Config.GetFullDirectoryPath,
            // which returns them with a trailing backslash.
            Directory.CreateDirectory(Path.Combine(Root, "out"));
            Processing.InitProcessingWithParameters(new MainProcessData
            {
                OutputDir = Config.GetFullDirectoryPath(Path.Combine(Root, "out")),
                InputDir = Config.GetFullDirectoryPath(Path.Combine(Root, "in")),
                SentDir = Config.GetFullDirectoryPath(Path.Combine(Root, "sent")),
                OutputFilesEncoding = "UTF-8",
                InputFilesEncoding = "UTF-8",
                isAuto100Request = auto100Request,
                isMoveRejected = moveRejected,
                isRollDate = rollDate,
                isShowBeforeSend = showBeforeSend
            });
        }

        public string Text
        {
            // Log adds lines under the same lock, so reading here never sees the list while it
            // changes.
            get { lock (log) return string.Join("\n", log); }
        }

        /// <summary>
        /// The user certificate is looked up by SignatureTests.UserSerial, and the repository
        /// certificate file is taken from the certs folder. A callback is registered only when
        /// callbackUrl is given, and the result is false when setup fails.
        /// </summary>
        public bool Init(string url, string repoCert = "repo.cer", string callbackUrl = null)
        {
            return Processing.InitWrappersWithParameters(new WebServiceSettings { ServiceEndPoint = url },
                new DigitalSignatureWrapperSettings { UserCertNum = SignatureTests.UserSerial, RepoCertPath = Path.Combine(SignatureTests.Certs, repoCert), isUserCert = true },
                callbackUrl != null, callbackUrl);
        }

        /// <summary>
        /// For example, Path2("in", "bulk", "0.xml") gives Root/in/bulk/0.xml.
        /// </summary>
        public string Path2(params string[] parts)
        {
            return Path.Combine(Root, Path.Combine(parts));
        }

        /// <summary>
        /// Files go into out, the folder the processing picks documents up from.
        /// </summary>
        public void Write(string name, string text)
        {
            File.WriteAllText(Path2("out", name), text);
        }

        public void Run(Func<bool> done)
        {
            Processing.StartManualProcessing();
            Wait(done, this);
        }

        public static void Wait(Func<bool> done, Pass pass = null)
        {
            // The condition is checked every 100 ms. Once 30 seconds pass, the assertion fails
            // with the collected log as its message.
            var until = DateTime.Now.AddSeconds(30);
            while (!done())
            {
                Assert.True(DateTime.Now < until, "timed out\n" + (pass == null ? "" : pass.Text));
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Unsubscribing first stops lines from arriving during shutdown, and Finish runs before
        /// the folder tree is deleted.
        /// </summary>
        public void Dispose()
        {
            MessageProcessing.ProcessingInfoReceived -= Log;
            Processing.Finish();
            Directory.Delete(Root, true);
        }

        private void Log(string line)
        {
            lock (log) log.Add(line);
        }
    }
}
