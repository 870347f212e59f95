namespace GarlaVio
{
    partial class UpgradeResultForm
    {
        private System.ComponentModel.IContainer components = null;

        internal System.Windows.Forms.Label lblHeader;
        internal System.Windows.Forms.RichTextBox richTextBox;
        internal System.Windows.Forms.TextBox tbKeyPart1;
        internal System.Windows.Forms.TextBox tbKeyPart2;
        internal System.Windows.Forms.TextBox tbKeyPart3;
        internal System.Windows.Forms.TextBox tbKeyPart4;
        internal System.Windows.Forms.Label lblSeparator1;
        internal System.Windows.Forms.Label lblSeparator2;
        internal System.Windows.Forms.Label lblSeparator3;
        internal System.Windows.Forms.Button btnCopyKeyToClipBoard;
        internal System.Windows.Forms.Button btnSaveKeyToFile;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblHeader = new System.Windows.Forms.Label();
            this.richTextBox = new System.Windows.Forms.RichTextBox();
            this.tbKeyPart1 = new System.Windows.Forms.TextBox();
            this.tbKeyPart2 = new System.Windows.Forms.TextBox();
            this.tbKeyPart3 = new System.Windows.Forms.TextBox();
            this.tbKeyPart4 = new System.Windows.Forms.TextBox();
            this.lblSeparator1 = new System.Windows.Forms.Label();
            this.lblSeparator2 = new System.Windows.Forms.Label();
            this.lblSeparator3 = new System.Windows.Forms.Label();
            this.btnCopyKeyToClipBoard = new System.Windows.Forms.Button();
            this.btnSaveKeyToFile = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblHeader
            // 
            this.lblHeader.AutoSize = true;
            this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblHeader.Location = new System.Drawing.Point(12, 9);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(0, 16);
            this.lblHeader.TabIndex = 0;
            // 
            // richTextBox
            // 
            this.richTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox.Location = new System.Drawing.Point(12, 35);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.ReadOnly = true;
            this.richTextBox.Size = new System.Drawing.Size(416, 105);
            this.richTextBox.TabIndex = 1;
            this.richTextBox.Text = "";
            // 
            // tbKeyPart1
            // 
            this.tbKeyPart1.Font = new System.Drawing.Font("Courier New", 12F);
            this.tbKeyPart1.Location = new System.Drawing.Point(67, 150);
            this.tbKeyPart1.Name = "tbKeyPart1";
            this.tbKeyPart1.ReadOnly = true;
            this.tbKeyPart1.Size = new System.Drawing.Size(60, 26);
            this.tbKeyPart1.TabIndex = 2;
            this.tbKeyPart1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // tbKeyPart2
            // 
            this.tbKeyPart2.Font = new System.Drawing.Font("Courier New", 12F);
            this.tbKeyPart2.Location = new System.Drawing.Point(147, 150);
            this.tbKeyPart2.Name = "tbKeyPart2";
            this.tbKeyPart2.ReadOnly = true;
            this.tbKeyPart2.Size = new System.Drawing.Size(60, 26);
            this.tbKeyPart2.TabIndex = 3;
            this.tbKeyPart2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // tbKeyPart3
            // 
            this.tbKeyPart3.Font = new System.Drawing.Font("Courier New", 12F);
            this.tbKeyPart3.Location = new System.Drawing.Point(227, 150);
            this.tbKeyPart3.Name = "tbKeyPart3";
            this.tbKeyPart3.ReadOnly = true;
            this.tbKeyPart3.Size = new System.Drawing.Size(60, 26);
            this.tbKeyPart3.TabIndex = 4;
            this.tbKeyPart3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // tbKeyPart4
            // 
            this.tbKeyPart4.Font = new System.Drawing.Font("Courier New", 12F);
            this.tbKeyPart4.Location = new System.Drawing.Point(307, 150);
            this.tbKeyPart4.Name = "tbKeyPart4";
            this.tbKeyPart4.ReadOnly = true;
            this.tbKeyPart4.Size = new System.Drawing.Size(60, 26);
            this.tbKeyPart4.TabIndex = 5;
            this.tbKeyPart4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblSeparator1
            // 
            this.lblSeparator1.AutoSize = true;
            this.lblSeparator1.Location = new System.Drawing.Point(131, 155);
            this.lblSeparator1.Name = "lblSeparator1";
            this.lblSeparator1.Size = new System.Drawing.Size(10, 13);
            this.lblSeparator1.Text = "-";
            // 
            // lblSeparator2
            // 
            this.lblSeparator2.AutoSize = true;
            this.lblSeparator2.Location = new System.Drawing.Point(211, 155);
            this.lblSeparator2.Name = "lblSeparator2";
            this.lblSeparator2.Size = new System.Drawing.Size(10, 13);
            this.lblSeparator2.Text = "-";
            // 
            // lblSeparator3
            // 
            this.lblSeparator3.AutoSize = true;
            this.lblSeparator3.Location = new System.Drawing.Point(291, 155);
            this.lblSeparator3.Name = "lblSeparator3";
            this.lblSeparator3.Size = new System.Drawing.Size(10, 13);
            this.lblSeparator3.Text = "-";
            // 
            // btnCopyKeyToClipBoard
            // 
            this.btnCopyKeyToClipBoard.Location = new System.Drawing.Point(12, 195);
            this.btnCopyKeyToClipBoard.Name = "btnCopyKeyToClipBoard";
            this.btnCopyKeyToClipBoard.Size = new System.Drawing.Size(200, 23);
            this.btnCopyKeyToClipBoard.TabIndex = 6;
            this.btnCopyKeyToClipBoard.Text = "Скопировать ключ в буфер обмена";
            this.btnCopyKeyToClipBoard.UseVisualStyleBackColor = true;
            this.btnCopyKeyToClipBoard.Click += new System.EventHandler(this.btnCopyKeyToClipBoard_Click);
            // 
            // btnSaveKeyToFile
            // 
            this.btnSaveKeyToFile.Location = new System.Drawing.Point(228, 195);
            this.btnSaveKeyToFile.Name = "btnSaveKeyToFile";
            this.btnSaveKeyToFile.Size = new System.Drawing.Size(200, 23);
            this.btnSaveKeyToFile.TabIndex = 7;
            this.btnSaveKeyToFile.Text = "Сохранить ключ в файл";
            this.btnSaveKeyToFile.UseVisualStyleBackColor = true;
            this.btnSaveKeyToFile.Click += new System.EventHandler(this.btnSaveKeyToFile_Click);
            // 
            // UpgradeResultForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(440, 230);
            this.Controls.Add(this.btnSaveKeyToFile);
            this.Controls.Add(this.btnCopyKeyToClipBoard);
            this.Controls.Add(this.lblSeparator3);
            this.Controls.Add(this.lblSeparator2);
            this.Controls.Add(this.lblSeparator1);
            this.Controls.Add(this.tbKeyPart4);
            this.Controls.Add(this.tbKeyPart3);
            this.Controls.Add(this.tbKeyPart2);
            this.Controls.Add(this.tbKeyPart1);
            this.Controls.Add(this.richTextBox);
            this.Controls.Add(this.lblHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpgradeResultForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Результат прошивки камеры";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
