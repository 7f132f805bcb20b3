/*
 * Runs MessageProcessing end to end against the class's shared loopback repository, each test in
 * its own Pass. Every test writes input files into out, runs manual passes and checks where the
 * results land: the copy in sent, the reply in in, a generated auto-request in out, callback .cbf
 * files, and log lines compared against ResourceProvider messages. The cases cover automatic
 * status requests, .500 bulk downloads with unzipping and a failed write, callbacks, replies that
 * fail verification, the preview prompt, date folders with clashing names, and a rejected bulk
 * request.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Xunit;

namespace RepoFileClient.Tests
{
    public class ProcessingTests : IClassFixture<RepositoryFixture>
    {
        private readonly RepositoryFixture repository;

        public ProcessingTests(RepositoryFixture repository)
        {
            this.repository = repository;
        }

        [Fact]
        public void DocumentIsSentAndItsStatusRequestQueuedAndAnswered()
        {
            // With auto100Request set, a reply of the form "id = ..." makes the processing write
            // trade_autorequest.100 into out.
            using (var pass = new Pass(auto100Request: true))
            {
                Assert.True(pass.Init(repository.Url), pass.Text);
                pass.Write("trade.000", "<trade><id>T-1</id></trade>");

                pass.Run(() => File.Exists(pass.Path2("sent", "trade.000")));
                Assert.StartsWith("id = ", File.ReadAllText(pass.Path2("in", "trade.000")));
                Assert.True(File.Exists(pass.Path2("out", "trade_autorequest.100")), pass.Text);

                // The second pass sends that generated request, and its answer lands in in under
                // the same name.
                pass.Run(() => File.Exists(pass.Path2("sent", "trade_autorequest.100")));
                Assert.Contains("ACCEPTED", File.ReadAllText(pass.Path2("in", "trade_autorequest.100")));
            }
        }

        [Fact]
        public void BulkDownloadUnzipsEachPartAndMalformedRequestStays()
        {
            using (var pass = new Pass())
            {
                Assert.True(pass.Init(repository.Url), pass.Text);
                pass.Write("a.000", "<trade>bulk</trade>");
                pass.Run(() => File.Exists(pass.Path2("sent", "a.000")));

                // The request is from-date|to-date|TEST01|body, spanning yesterday to tomorrow so
                // the document sent just before falls in the range.
                var request = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + "|" + DateTime.Today.AddDays(1).ToString("yyyy-MM-dd") + "|TEST01|<request/>";
                pass.Write("bulk.500", request);
                // This request has only the three date and code fields and no body, so it is
                // reported as WRONGFILEFORMAT. Without moveRejected it stays in out.
                pass.Write("bad.500", "2020-01-01|2020-01-02|TEST01");
                // One pass must both send the good request and log the bad one before the wait
                // ends.
                pass.Run(() => File.Exists(pass.Path2("sent", "bulk.500")) && pass.Text.Contains(string.Format(ResourceProvider.GetString("WRONGFILEFORMAT"), "bad.500")));

                var parts = Directory.GetFiles(pass.Path2("in", "bulk"), "*.xml");
                // complete.xml holds the number of the other parts. For example, 0.xml and 1.xml
                // plus complete.xml make three files and the content "2".
                Assert.Equal((parts.Length - 1).ToString(), File.ReadAllText(pass.Path2("in", "bulk", "complete.xml")));
                Assert.Contains(parts, part => File.ReadAllText(part) == "<trade>bulk</trade>");
                Assert.True(File.Exists(pass.Path2("out", "bad.500")));

                // A part that cannot be written is logged, and the request stays for the next pass.
                File.Delete(pass.Path2("in", "bulk", "0.xml"));
                // A folder named 0.xml in place of the file makes writing that part fail.
                Directory.CreateDirectory(pass.Path2("in", "bulk", "0.xml"));
                pass.Write("bulk.500", request);
                // The private isProcessing flag is read so the wait ends only after the pass has
                // finished, not just when the error line appears.
                var isProcessing = typeof(MessageProcessing).GetField("isProcessing", BindingFlags.NonPublic | BindingFlags.Instance);
                pass.Run(() => pass.Text.Contains(ResourceProvider.GetString("WRITEERROR")) && !(bool)isProcessing.GetValue(pass.Processing));
                Assert.True(File.Exists(pass.Path2("out", "bulk.500")));
                // bulk.500 is already in sent, so a second move would be named 0_bulk.500; its
                // absence shows the request stayed in out.
                Assert.False(File.Exists(pass.Path2("sent", "0_bulk.500")));
            }
        }

        [Fact]
        public void CallbackNoticeArrivesAsCbfFile()
        {
            using (var pass = new Pass())
            {
                // The callback listener needs a port of its own, separate from the repository's.
                var callbackUrl = "http://127.0.0.1:" + RepositoryFixture.FreePort() + "/CallbackService.svc";
                Assert.True(pass.Init(repository.Url, callbackUrl: callbackUrl), pass.Text);
                pass.Write("cb.000", "<trade/>");

                // in may not exist yet, and Directory.GetFiles throws on a missing folder, so
                // existence is checked first.
                pass.Run(() => Directory.Exists(pass.Path2("in")) && Directory.GetFiles(pass.Path2("in"), "*.cbf").Length > 0);
                Assert.Contains("ACCEPTED", File.ReadAllText(Directory.GetFiles(pass.Path2("in"), "*.cbf")[0]));

                // What is not base64 is reported, and the callback service still answers.
                var factory = new ChannelFactory<ICallback>(new BasicHttpBinding(), callbackUrl);
                Assert.Equal("OK", factory.CreateChannel().SendData("not base64"));
                factory.Close();
                Assert.Contains(string.Format(ResourceProvider.GetString("DECODINGERROR"), ""), pass.Text);
            }
        }

        [Fact]
        public void ReplyThatDoesNotVerifyIsNotWritten()
        {
            using (var pass = new Pass())
            {
                // Pointing the repository certificate at user.pem means replies signed by the
                // repository do not match and must be refused.
                Assert.True(pass.Init(repository.Url, repoCert: "user.pem"), pass.Text);
                pass.Write("x.000", "<trade/>");

                pass.Run(() => pass.Text.Contains(string.Format(ResourceProvider.GetString("DECODINGERROR"), "")));
                Assert.False(File.Exists(pass.Path2("in", "x.000")));
            }
        }

        [Fact]
        public void PreviewCancelSkipsTheFileAndOkSendsIt()
        {
            using (var pass = new Pass(showBeforeSend: true))
            {
                var answer = false;
                var shown = "";
                // The handler records type and text, so p.100 holding "1" shows as "100:1". Its
                // return value decides whether to send.
                MessageProcessing.NeedUserVerification += (text, type) => { shown = type + ":" + text; return answer; };
                Assert.True(pass.Init(repository.Url), pass.Text);
                pass.Write("p.100", "1");

                // A false answer logs USERABORTED and leaves the file in out for the next pass.
                pass.Run(() => pass.Text.Contains(ResourceProvider.GetString("USERABORTED")));
                Assert.Equal("100:1", shown);
                Assert.True(File.Exists(pass.Path2("out", "p.100")));

                answer = true;
                pass.Run(() => File.Exists(pass.Path2("sent", "p.100")));
                Assert.True(File.Exists(pass.Path2("in", "p.100")));
            }
        }

        [Fact]
        public void DateRollingAndNameClashInTheSentFolder()
        {
            using (var pass = new Pass(rollDate: true))
            {
                // Sent and received files go into a subfolder named after today's date as
                // yyyy_MM_dd.
                var today = DateTime.Now.ToString("yyyy_MM_dd");
                Assert.True(pass.Init(repository.Url), pass.Text);
                for (var i = 0; i < 3; i++)
                {
                    pass.Write("a.000", "<a/>");
                    // The file leaving out shows the pass picked it up.
                    pass.Run(() => !File.Exists(pass.Path2("out", "a.000")));
                }

                Assert.True(File.Exists(pass.Path2("in", today, "a.000")));
                // Three sends of a.000 keep the first name, and the later copies get 0_ and 1_
                // prefixes. Backslashes are turned into slashes so GetFileName splits on either,
                // and the names are sorted before comparing.
                Assert.Equal(new[] { "0_a.000", "1_a.000", "a.000" }, Array.ConvertAll(Directory.GetFiles(pass.Path2("sent", today)), f => Path.GetFileName(f.Replace('\\', '/'))).OrderBy(f => f));
            }
        }

        [Fact]
        public void BulkRequestWithBadDatesIsMovedWithMoveRejected()
        {
            using (var pass = new Pass(moveRejected: true))
            {
                Assert.True(pass.Init(repository.Url), pass.Text);
                // Neither date can be parsed. With moveRejected the file still goes to sent, and
                // no in/dates folder is created.
                pass.Write("dates.500", "yesterday|tomorrow|TEST01|<request/>");

                pass.Run(() => File.Exists(pass.Path2("sent", "dates.500")));
                Assert.Contains(string.Format(ResourceProvider.GetString("WRONGFILEFORMAT"), "dates.500"), pass.Text);
                Assert.False(Directory.Exists(pass.Path2("in", "dates")));
            }
        }
    }
}
