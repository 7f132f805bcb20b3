/*
 * Shows a read-only preview of outgoing text with a caption for its message type; OK and Cancel
 * close the dialog with DialogResult.OK or Cancel. The caller fills it through SetForm and can
 * localize it with SetLanguage before showing it.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace RepoFileClient
{
    /// <summary>
    /// Окно предварительного просмотра содержимого выходного документа.
    /// </summary>
    public partial class FileDataText : Form
    {
        public FileDataText()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Вывести необходимое содержимое
        /// </summary>
        public void SetForm(string textData, string msgType)
        {
            tbFileData.Text = textData;

            // Each known code picks a resource key for the caption. Any other code leaves the
            // label as it was, so it keeps the blank text set in InitializeComponent.
            switch (msgType)
            {
                case "001":
                    lblMessageType.Text = ResourceProvider.GetString("ORGLISTREQUEST");
                    break;

                case "100":
                    lblMessageType.Text = ResourceProvider.GetString("CURRENTSTATUSREQUEST");
                    break;

                case "101":
                    lblMessageType.Text = ResourceProvider.GetString("ACKREQUEST");
                    break;

                case "102":
                    lblMessageType.Text = ResourceProvider.GetString("STATUSADVICEREQUEST");
                    break;

                case "103":
                    lblMessageType.Text = ResourceProvider.GetString("TRADEDIFFERENCEREPORT");
                    break;

                case "104":
                    lblMessageType.Text = ResourceProvider.GetString("STATEMENTOFREJECTED");
                    break;

                case "200":
                    lblMessageType.Text = ResourceProvider.GetString("STATEMENTREQUEST");
                    break;

                case "300":
                    lblMessageType.Text = ResourceProvider.GetString("GETSTATUSBYNUMDOC");
                    break;
            }
        }

        /// <summary>
        /// Запуск на языке, заданном в настройках
        /// </summary>
        public void SetLanguage()
        {
            // Название окна
            if (!String.IsNullOrEmpty(ResourceProvider.GetString("ConfirmFormCaption"))) this.Text = ResourceProvider.GetString("ConfirmFormCaption");

            // Only the top panel's label and two buttons are localized. The key is "ConfirmForm_"
            // plus the control's Name; btnOk's Name is "btnOK", so its key is "ConfirmForm_btnOK".
            // A null or empty resource keeps the existing text.
            foreach (Control c in scTextSplitter.Panel1.Controls)
            {
                if (!String.IsNullOrEmpty(ResourceProvider.GetString("ConfirmForm_" + c.Name))) c.Text = ResourceProvider.GetString("ConfirmForm_" + c.Name);
            }
        }

        /// <summary>
        /// Изменение разделителя при изменении размера окна
        /// </summary>
        private void FileDataText_Resize(object sender, EventArgs e)
        {
            try
            {
                // Each resize resets the button strip to 62 pixels. The setter can throw when the
                // window is too small for the panel minimum sizes, and the exception is swallowed
                // here.
                scTextSplitter.SplitterDistance = 62;
            }
            catch
            {
            }
        }
    }
}
