/*
 * Checks the main form's switch from Russian to English captions, and the save and reload of its
 * configuration in config.xml under the startup path. It also holds the reflection helpers that
 * FormJobTests imports with using static. Field reads a private instance field, Click runs a
 * private event handler as a button click would, and Close runs the FormClosing handler so the
 * form's processing thread ends.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace RepoFileClient.Tests
{
    /// <summary>
    /// Tests in the xUnit collection "form" run one after another, not in parallel.
    /// </summary>
    [Collection("form")]
    public class FormTests
    {
        [Fact]
        public void MainFormShowsRussianCaptionsThenEnglish()
        {
            // With no config.xml, the form starts unconfigured and logs that in Russian, the
            // language ResourceProvider loads first.
            File.Delete(Path.Combine(Application.StartupPath, "config.xml"));
            var form = new RepoFileClient();
            try
            {
                Assert.Equal("Главная", Field<TabPage>(form, "tpMain").Text);
                Assert.Equal("Ручная обработка", Field<Button>(form, "btnManualProcessing").Text);
                Assert.Contains("Конфигурация не загружена", Field<TextBox>(form, "tbLog").Text);

                // Index 1 is expected to switch to English and relabel the tab, the button, the
                // window title and the button of the separate showData form.
                Field<ComboBox>(form, "cbLanguage").SelectedIndex = 1;

                Assert.Equal("Main", Field<TabPage>(form, "tpMain").Text);
                Assert.Equal("Manual processing", Field<Button>(form, "btnManualProcessing").Text);
                Assert.StartsWith("Acme repository transport client", form.Text);
                // Find with true also searches nested controls; indexing [0] throws if nothing is
                // found.
                Assert.Equal("Send", Field<Form>(form, "showData").Controls.Find("btnOk", true)[0].Text);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void SavedConfigurationLoadsBack()
        {
            var form = new RepoFileClient();
            try
            {
                Field<TextBox>(form, "tbOutput").Text = "/tmp/out";
                Field<MaskedTextBox>(form, "mtbProxyPassword").Text = "pa55 word";
                Field<NumericUpDown>(form, "nudTimerInterval").Value = 7;
                // The save and load handlers work on config.xml in Application.StartupPath.
                Click(form, "btnWriteCfg_Click");
                Assert.True(File.Exists(Path.Combine(Application.StartupPath, "config.xml")));

                // Both fields are cleared, so only the load can bring the values back, including a
                // password with a space.
                Field<TextBox>(form, "tbOutput").Text = "";
                Field<MaskedTextBox>(form, "mtbProxyPassword").Text = "";
                Click(form, "btnLoadCfg_Click");

                Assert.Equal("/tmp/out", Field<TextBox>(form, "tbOutput").Text);
                Assert.Equal("pa55 word", Field<MaskedTextBox>(form, "mtbProxyPassword").Text);
                Assert.Equal(7, Field<NumericUpDown>(form, "nudTimerInterval").Value);

                // An interval over the control's maximum keeps the current value; the rest loads.
                Config.SaveConfig(new ParametersStruct { TimerInterval = 900, OutputDir = "/tmp/other" }, Application.StartupPath + "\\config.xml");
                Click(form, "btnLoadCfg_Click");
                Assert.Equal(7, Field<NumericUpDown>(form, "nudTimerInterval").Value);
                Assert.Equal("/tmp/other", Field<TextBox>(form, "tbOutput").Text);
            }
            finally
            {
                Close(form);
                // The file is deleted again so that other tests start without a saved
                // configuration.
                File.Delete(Path.Combine(Application.StartupPath, "config.xml"));
            }
        }

        internal static T Field<T>(object owner, string name)
        {
            // GetField finds only non-public instance fields declared on the form's own type. If
            // the name is absent, the result is null and GetValue throws NullReferenceException; a
            // wrong T throws InvalidCastException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        internal static void Click(object form, string handler)
        {
            // The sender is null. An exception from the handler reaches the test wrapped in
            // TargetInvocationException.
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        // The form's processing thread ends only with FormClosing.
        internal static void Close(Form form)
        {
            // Both the sender and the event args are passed as null. Only the handler runs:
            // Form.Close is never called.
            form.GetType().GetMethod("RepoFileClient_FormClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
        }
    }
}
