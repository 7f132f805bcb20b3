using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static RepoFileClient.Tests.FormTests;

namespace RepoFileClient.Tests
{
    public class FormJobTests : IClassFixture<RepositoryFixture>, IDisposable
    {
        private readonly RepositoryFixture repository;
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so each test gets its own
        /// folder under the temp path. The shared RepositoryFixture is created once for the whole
        /// class.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "rfc-" + Guid.NewGuid().ToString("N"));

        public FormJobTests(RepositoryFixture repository)
        {
            this.repository = repository;
        }

        [Fact]
        public void AutomaticProcessingArmsTheTimerAndLocksTheSettings()
        {
            var form = ConfiguredForm();
            try
            {
                Click(form, "btnStartOperation_Click");
                Assert.False(Field<Button>(form, "btnStartOperation").Enabled);
                Assert.False(Field<TextBox>(form, "tbOutput").Enabled);
                Assert.True(Field<Button>(form, "btnStopOperation").Enabled);

                // The file is written after Start and no manual pass is clicked, so its arrival in
                // sent shows that the timer pass did the sending.
                File.WriteAllText(Path.Combine(root, "out", "auto.000"), "<a/>");
                Pass.Wait(() => File.Exists(Path.Combine(root, "sent", "auto.000")));

                Click(form, "btnStopOperation_Click");
                Assert.True(Field<Button>(form, "btnStartOperation").Enabled);
                Assert.True(Field<TextBox>(form, "tbOutput").Enabled);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void OrganisationListIsQueuedAndArrivesOnTheNextPass()
        {
            var form = ConfiguredForm();
            try
            {
                // With no outgoing encoding selected, the request must be refused with the
                // FIELDNOTSET message naming SOURCEENCODING, and nothing may be written to out.
                Field<ComboBox>(form, "cbEncodingOut").SelectedIndex = -1;
                Click(form, "btnGetOrganizationList_Click");
                Assert.Contains(string.Format(ResourceProvider.GetString("FIELDNOTSET"), ResourceProvider.GetString("SOURCEENCODING")), Field<TextBox>(form, "tbLog").Text);
                Assert.Empty(Directory.GetFiles(Path.Combine(root, "out")));

                Field<ComboBox>(form, "cbEncodingOut").SelectedItem = "UTF-8";
                Click(form, "btnGetOrganizationList_Click");
                // The request is only queued as a file in out; it is sent on the next processing
                // pass.
                Assert.Single(Directory.GetFiles(Path.Combine(root, "out"), "*_autorequest.001"));

                Click(form, "btnManualProcessing_Click");
                // The in folder is checked first because Directory.GetFiles throws
                // DirectoryNotFoundException on a folder that does not exist, and ConfiguredForm
                // never creates in.
                Pass.Wait(() => Directory.Exists(Path.Combine(root, "in")) && Directory.GetFiles(Path.Combine(root, "in"), "*_autorequest.001").Length == 1);
                Assert.Contains("TEST01", File.ReadAllText(Directory.GetFiles(Path.Combine(root, "in"), "*_autorequest.001")[0]));
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void CallbackRegistrationWithoutAnIpIsRefused()
        {
            var form = ConfiguredForm();
            try
            {
                Field<CheckBox>(form, "cbRegisterCallback").Checked = true;
                // Registering a callback with no IP selected must stop manual processing with
                // CALLBACKIPEMPTY.
                Field<ComboBox>(form, "cbCallbackIP").SelectedIndex = -1;
                Click(form, "btnManualProcessing_Click");
                Assert.Contains(ResourceProvider.GetString("CALLBACKIPEMPTY"), Field<TextBox>(form, "tbLog").Text);

                // Without registration no IP is needed.
                Field<CheckBox>(form, "cbRegisterCallback").Checked = false;
                File.WriteAllText(Path.Combine(root, "out", "noip.000"), "<a/>");
                Click(form, "btnManualProcessing_Click");
                Pass.Wait(() => File.Exists(Path.Combine(root, "sent", "noip.000")));
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void ClosingTheWindowEndsProcessing()
        {
            var form = ConfiguredForm();
            // Both the processingModule and its workerThread are private fields, read by
            // reflection. The thread is expected to be running right after the form is
            // constructed.
            var worker = Field<Thread>(Field<MessageProcessing>(form, "processingModule"), "workerThread");
            Assert.True(worker.IsAlive);
            Close(form);
            // Join returns false if the thread is still alive after 5000 ms, so the test fails
            // instead of hanging.
            Assert.True(worker.Join(5000));
        }

        public void Dispose()
        {
            // The recursive delete also removes the in and sent folders that the form created
            // during the test.
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        private RepoFileClient ConfiguredForm()
        {
            // Only out is created here; in and sent are left for the form to create.
            Directory.CreateDirectory(Path.Combine(root, "out"));
            var form = new RepoFileClient();
            Field<TextBox>(form, "tbOutput").Text = Path.Combine(root, "out");
            Field<TextBox>(form, "tbInput").Text = Path.Combine(root, "in");
            Field<TextBox>(form, "tbSent").Text = Path.Combine(root, "sent");
            Field<TextBox>(form, "tbCertNum").Text = SignatureTests.UserSerial;
            Field<TextBox>(form, "tbRepoCertPath").Text = Path.Combine(SignatureTests.Certs, "repo.cer");
            Field<TextBox>(form, "tbServiceEndPoint").Text = repository.Url;
            Field<NumericUpDown>(form, "nudTimerInterval").Value = 1;
            return form;
        }
    }
}
