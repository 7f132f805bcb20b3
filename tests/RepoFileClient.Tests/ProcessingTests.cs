using System;
using System.IO;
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
            using (var pass = new Pass(auto100Request: true))
            {
                Assert.True(pass.Init(repository.Url), pass.Text);
                pass.Write("trade.000", "<trade><id>T-1</id></trade>");

                pass.Run(() => File.Exists(pass.Path2("sent", "trade.000")));
                Assert.StartsWith("id = ", File.ReadAllText(pass.Path2("in", "trade.000")));
                Assert.True(File.Exists(pass.Path2("out", "trade_autorequest.100")), pass.Text);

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

                pass.Write("bulk.500", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + "|" + DateTime.Today.AddDays(1).ToString("yyyy-MM-dd") + "|TEST01|<request/>");
                pass.Write("bad.500", "2020-01-01|2020-01-02|TEST01");
                pass.Run(() => File.Exists(pass.Path2("sent", "bulk.500")) && pass.Text.Contains(string.Format(ResourceProvider.GetString("WRONGFILEFORMAT"), "bad.500")));

                var parts = Directory.GetFiles(pass.Path2("in", "bulk"), "*.xml");
                Assert.Equal((parts.Length - 1).ToString(), File.ReadAllText(pass.Path2("in", "bulk", "complete.xml")));
                Assert.Contains(parts, part => File.ReadAllText(part) == "<trade>bulk</trade>");
                Assert.True(File.Exists(pass.Path2("out", "bad.500")));
            }
        }

        [Fact]
        public void CallbackNoticeArrivesAsCbfFile()
        {
            using (var pass = new Pass())
            {
                Assert.True(pass.Init(repository.Url, callbackUrl: "http://127.0.0.1:" + RepositoryFixture.FreePort() + "/CallbackService.svc"), pass.Text);
                pass.Write("cb.000", "<trade/>");

                pass.Run(() => Directory.Exists(pass.Path2("in")) && Directory.GetFiles(pass.Path2("in"), "*.cbf").Length > 0);
                Assert.Contains("ACCEPTED", File.ReadAllText(Directory.GetFiles(pass.Path2("in"), "*.cbf")[0]));
            }
        }

        [Fact]
        public void ReplyThatDoesNotVerifyIsNotWritten()
        {
            using (var pass = new Pass())
            {
                Assert.True(pass.Init(repository.Url, repoCert: "user.pem"), pass.Text);
                pass.Write("x.000", "<trade/>");

                pass.Run(() => pass.Text.Contains(string.Format(ResourceProvider.GetString("DECODINGERROR"), "")));
                Assert.False(File.Exists(pass.Path2("in", "x.000")));
            }
        }
    }
}
