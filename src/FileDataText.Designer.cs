namespace RepoFileClient
{
    partial class FileDataText
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileDataText));
            this.scTextSplitter = new System.Windows.Forms.SplitContainer();
            this.lblMessageType = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.tbFileData = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.scTextSplitter)).BeginInit();
            this.scTextSplitter.Panel1.SuspendLayout();
            this.scTextSplitter.Panel2.SuspendLayout();
            this.scTextSplitter.SuspendLayout();
            this.SuspendLayout();
            // 
            // scTextSplitter
            // 
            this.scTextSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scTextSplitter.IsSplitterFixed = true;
            this.scTextSplitter.Location = new System.Drawing.Point(0, 0);
            this.scTextSplitter.Name = "scTextSplitter";
            this.scTextSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scTextSplitter.Panel1
            // 
            this.scTextSplitter.Panel1.Controls.Add(this.lblMessageType);
            this.scTextSplitter.Panel1.Controls.Add(this.btnCancel);
            this.scTextSplitter.Panel1.Controls.Add(this.btnOk);
            this.scTextSplitter.Panel1MinSize = 60;
            // 
            // scTextSplitter.Panel2
            // 
            this.scTextSplitter.Panel2.Controls.Add(this.tbFileData);
            this.scTextSplitter.Size = new System.Drawing.Size(292, 292);
            this.scTextSplitter.SplitterDistance = 66;
            this.scTextSplitter.TabIndex = 0;
            this.scTextSplitter.TabStop = false;
            // 
            // lblMessageType
            // 
            this.lblMessageType.AutoSize = true;
            this.lblMessageType.Location = new System.Drawing.Point(13, 43);
            this.lblMessageType.Name = "lblMessageType";
            this.lblMessageType.Size = new System.Drawing.Size(31, 13);
            this.lblMessageType.TabIndex = 2;
            this.lblMessageType.Text = "        ";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(175, 13);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(105, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Не отправлять";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(13, 13);
            this.btnOk.Name = "btnOK";
            this.btnOk.Size = new System.Drawing.Size(109, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Отправить";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // tbFileData
            // 
            this.tbFileData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbFileData.Location = new System.Drawing.Point(0, 0);
            this.tbFileData.Multiline = true;
            this.tbFileData.Name = "tbFileData";
            this.tbFileData.ReadOnly = true;
            this.tbFileData.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbFileData.Size = new System.Drawing.Size(292, 222);
            this.tbFileData.TabIndex = 0;
            this.tbFileData.TabStop = false;
            // 
            // FileDataText
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(292, 292);
            this.ControlBox = false;
            this.Controls.Add(this.scTextSplitter);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(300, 300);
            this.Name = "FileDataText";
            this.Text = "Подтверждение отправки в репозитарий";
            this.Resize += new System.EventHandler(this.FileDataText_Resize);
            this.scTextSplitter.Panel1.ResumeLayout(false);
            this.scTextSplitter.Panel1.PerformLayout();
            this.scTextSplitter.Panel2.ResumeLayout(false);
            this.scTextSplitter.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scTextSplitter)).EndInit();
            this.scTextSplitter.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.SplitContainer scTextSplitter;
        private System.Windows.Forms.Label lblMessageType;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.TextBox tbFileData;
    }
}
