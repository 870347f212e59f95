namespace GarlaVio
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox tbIP;
        private System.Windows.Forms.Button btnStartUpgrade;
        private System.Windows.Forms.Label lblStatusHeader;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Panel statusPanel;
        private System.Windows.Forms.ProgressBar upgradeProgressBar;
        private System.Windows.Forms.Button btnSetIp;
        private System.Windows.Forms.CheckBox cbDhcp;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.ToolTip toolTipDhcp;
        private System.Windows.Forms.Label lblDhcpInfo;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox changeKeyCamera;
        private System.Windows.Forms.Label lblChangeKeyInfo;
        private System.Windows.Forms.ToolTip toolTip1;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.tbIP = new System.Windows.Forms.TextBox();
            this.btnStartUpgrade = new System.Windows.Forms.Button();
            this.lblStatusHeader = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.statusPanel = new System.Windows.Forms.Panel();
            this.upgradeProgressBar = new System.Windows.Forms.ProgressBar();
            this.btnSetIp = new System.Windows.Forms.Button();
            this.cbDhcp = new System.Windows.Forms.CheckBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.toolTipDhcp = new System.Windows.Forms.ToolTip(this.components);
            this.lblDhcpInfo = new System.Windows.Forms.Label();
            this.lblChangeKeyInfo = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.changeKeyCamera = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // tbIP
            // 
            this.tbIP.Location = new System.Drawing.Point(217, 345);
            this.tbIP.Name = "tbIP";
            this.tbIP.Size = new System.Drawing.Size(100, 20);
            this.tbIP.TabIndex = 0;
            this.tbIP.Text = "192.168.1.108";
            // 
            // btnStartUpgrade
            // 
            this.btnStartUpgrade.Enabled = false;
            this.btnStartUpgrade.Location = new System.Drawing.Point(12, 434);
            this.btnStartUpgrade.Name = "btnStartUpgrade";
            this.btnStartUpgrade.Size = new System.Drawing.Size(75, 23);
            this.btnStartUpgrade.TabIndex = 1;
            this.btnStartUpgrade.Text = "Прошить";
            this.btnStartUpgrade.UseVisualStyleBackColor = true;
            this.btnStartUpgrade.Click += new System.EventHandler(this.btnStartUpgrade_Click);
            // 
            // lblStatusHeader
            // 
            this.lblStatusHeader.AutoSize = true;
            this.lblStatusHeader.Location = new System.Drawing.Point(12, 348);
            this.lblStatusHeader.Name = "lblStatusHeader";
            this.lblStatusHeader.Size = new System.Drawing.Size(87, 13);
            this.lblStatusHeader.TabIndex = 2;
            this.lblStatusHeader.Text = "Статус камеры:";
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(116, 348);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 13);
            this.lblStatus.TabIndex = 3;
            // 
            // statusPanel
            // 
            this.statusPanel.Location = new System.Drawing.Point(96, 348);
            this.statusPanel.Name = "statusPanel";
            this.statusPanel.Size = new System.Drawing.Size(16, 16);
            this.statusPanel.TabIndex = 4;
            // 
            // upgradeProgressBar
            // 
            this.upgradeProgressBar.Location = new System.Drawing.Point(94, 434);
            this.upgradeProgressBar.Name = "upgradeProgressBar";
            this.upgradeProgressBar.Size = new System.Drawing.Size(518, 23);
            this.upgradeProgressBar.TabIndex = 5;
            // 
            // btnSetIp
            // 
            this.btnSetIp.Location = new System.Drawing.Point(323, 342);
            this.btnSetIp.Name = "btnSetIp";
            this.btnSetIp.Size = new System.Drawing.Size(75, 23);
            this.btnSetIp.TabIndex = 6;
            this.btnSetIp.Text = "Задать IP";
            this.btnSetIp.UseVisualStyleBackColor = true;
            this.btnSetIp.Click += new System.EventHandler(this.btnSetIp_Click);
            // 
            // cbDhcp
            // 
            this.cbDhcp.AutoSize = true;
            this.cbDhcp.Checked = true;
            this.cbDhcp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbDhcp.Location = new System.Drawing.Point(12, 375);
            this.cbDhcp.Name = "cbDhcp";
            this.cbDhcp.Size = new System.Drawing.Size(361, 17);
            this.cbDhcp.TabIndex = 7;
            this.cbDhcp.Text = "Включить на камере режим \"Получать IP-адрес от DHCP-сервера";
            this.cbDhcp.UseVisualStyleBackColor = true;
            // 
            // richTextBox1
            // 
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox1.Location = new System.Drawing.Point(12, 13);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new System.Drawing.Size(600, 323);
            this.richTextBox1.TabIndex = 8;
            this.richTextBox1.Text = resources.GetString("richTextBox1.Text");
            // 
            // lblDhcpInfo
            // 
            this.lblDhcpInfo.AutoSize = true;
            this.lblDhcpInfo.Image = global::GarlaVio.Properties.Resources.tooltip1;
            this.lblDhcpInfo.Location = new System.Drawing.Point(376, 371);
            this.lblDhcpInfo.Margin = new System.Windows.Forms.Padding(0);
            this.lblDhcpInfo.MaximumSize = new System.Drawing.Size(25, 25);
            this.lblDhcpInfo.MinimumSize = new System.Drawing.Size(25, 25);
            this.lblDhcpInfo.Name = "lblDhcpInfo";
            this.lblDhcpInfo.Size = new System.Drawing.Size(25, 25);
            this.lblDhcpInfo.TabIndex = 10;
            this.toolTipDhcp.SetToolTip(this.lblDhcpInfo, resources.GetString("lblDhcpInfo.ToolTip"));
            // 
            // lblChangeKeyInfo
            // 
            this.lblChangeKeyInfo.AutoSize = true;
            this.lblChangeKeyInfo.Image = global::GarlaVio.Properties.Resources.tooltip1;
            this.lblChangeKeyInfo.Location = new System.Drawing.Point(163, 395);
            this.lblChangeKeyInfo.Margin = new System.Windows.Forms.Padding(0);
            this.lblChangeKeyInfo.MaximumSize = new System.Drawing.Size(25, 25);
            this.lblChangeKeyInfo.MinimumSize = new System.Drawing.Size(25, 25);
            this.lblChangeKeyInfo.Name = "lblChangeKeyInfo";
            this.lblChangeKeyInfo.Size = new System.Drawing.Size(25, 25);
            this.lblChangeKeyInfo.TabIndex = 13;
            this.toolTipDhcp.SetToolTip(this.lblChangeKeyInfo, "При включенном режиме \"Изменить ключ камеры\" \r\nпоеле перепрошивки камеры уникальный ключ камеры \r\nбудет изменен на новый.");
            this.lblChangeKeyInfo.Visible = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(497, 357);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 11;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // changeKeyCamera
            // 
            this.changeKeyCamera.AutoSize = true;
            this.changeKeyCamera.Location = new System.Drawing.Point(12, 398);
            this.changeKeyCamera.Name = "changeKeyCamera";
            this.changeKeyCamera.Size = new System.Drawing.Size(148, 17);
            this.changeKeyCamera.TabIndex = 12;
            this.changeKeyCamera.Text = "Изменить ключ камеры";
            this.changeKeyCamera.UseVisualStyleBackColor = true;
            this.changeKeyCamera.Visible = false;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 495);
            this.Controls.Add(this.lblChangeKeyInfo);
            this.Controls.Add(this.changeKeyCamera);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lblDhcpInfo);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.cbDhcp);
            this.Controls.Add(this.btnSetIp);
            this.Controls.Add(this.upgradeProgressBar);
            this.Controls.Add(this.statusPanel);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblStatusHeader);
            this.Controls.Add(this.btnStartUpgrade);
            this.Controls.Add(this.tbIP);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.ShowIcon = false;
            this.Text = "GarlaVio";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
