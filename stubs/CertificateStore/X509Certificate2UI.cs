// Stand-in for the certificate picker dialog (X509Certificate2UI.SelectFromCollection), which
// Mono does not implement. Compiled into the program only when it is not built on Windows.
// A small modal dialog lists the collection's certificates (subject and serial number): OK gives
// the chosen one, Cancel an empty collection.
using System.Windows.Forms;

namespace System.Security.Cryptography.X509Certificates
{
    public static class X509Certificate2UI
    {
        public static X509Certificate2Collection SelectFromCollection(X509Certificate2Collection certificates, string title, string message, X509SelectionFlag selectionFlag)
        {
            var result = new X509Certificate2Collection();
            using (var dialog = new Form { Text = title, Width = 560, Height = 300, StartPosition = FormStartPosition.CenterParent })
            {
                var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = selectionFlag == X509SelectionFlag.MultiSelection };
                list.Columns.Add("Subject", 360);
                list.Columns.Add("Serial number", 160);
                foreach (var certificate in certificates)
                    list.Items.Add(new ListViewItem(new[] { certificate.Subject, certificate.SerialNumber }) { Tag = certificate });
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                buttons.Controls.AddRange(new Control[] { cancel, ok });
                dialog.Controls.AddRange(new Control[] { list, new Label { Text = message, Dock = DockStyle.Top }, buttons });
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                if (dialog.ShowDialog() == DialogResult.OK)
                    foreach (ListViewItem item in list.SelectedItems)
                        result.Add((X509Certificate2)item.Tag);
            }
            return result;
        }
    }
}
