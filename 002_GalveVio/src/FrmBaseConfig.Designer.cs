namespace GalveVio
{
    partial class FrmBaseConfig
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBaseConfig));
            this.tcConfig = new ControlLibs.TabControlEx.TabControlEx();
            this.tpEmail = new System.Windows.Forms.TabPage();
            this.txtEmailTimeLen = new ControlLibs.NumberTextBoxEx.NumberTextBoxEx();
            this.labelEx14 = new ControlLibs.LabelEx.LabelEx();
            this.txtEmailReciveAddr = new ControlLibs.TextBoxEx.TextBoxEx();
            this.labelEx13 = new ControlLibs.LabelEx.LabelEx();
            this.chkEnableNotice = new ControlLibs.CheckBoxEx.CheckBoxEx();
            this.chkSmtpSSL = new ControlLibs.CheckBoxEx.CheckBoxEx();
            this.labelEx8 = new ControlLibs.LabelEx.LabelEx();
            this.btnSaveEmailConfig = new ControlLibs.ButtonEx.ButtonEx();
            this.btnSendTestMail = new ControlLibs.ButtonEx.ButtonEx();
            this.lblEmailTestReport = new ControlLibs.LabelEx.LabelEx();
            this.txtNoticeCacheTime = new ControlLibs.NumberTextBoxEx.NumberTextBoxEx();
            this.txtPriceDiffNotice = new ControlLibs.NumberTextBoxEx.NumberTextBoxEx();
            this.labelEx5 = new ControlLibs.LabelEx.LabelEx();
            this.labelEx6 = new ControlLibs.LabelEx.LabelEx();
            this.txtSmtpPassword = new ControlLibs.TextBoxEx.TextBoxEx();
            this.txtSmtpAccount = new ControlLibs.TextBoxEx.TextBoxEx();
            this.labelEx3 = new ControlLibs.LabelEx.LabelEx();
            this.labelEx4 = new ControlLibs.LabelEx.LabelEx();
            this.txtSmtpPort = new ControlLibs.NumberTextBoxEx.NumberTextBoxEx();
            this.txtSmtpServer = new ControlLibs.TextBoxEx.TextBoxEx();
            this.labelEx2 = new ControlLibs.LabelEx.LabelEx();
            this.labelEx1 = new ControlLibs.LabelEx.LabelEx();
            this.tpAutoPlaceOrder = new System.Windows.Forms.TabPage();
            this.chkAutoStopRule = new ControlLibs.CheckBoxEx.CheckBoxEx();
            this.chkAutoStartRule = new ControlLibs.CheckBoxEx.CheckBoxEx();
            this.labelEx12 = new ControlLibs.LabelEx.LabelEx();
            this.btnSaveTraderConfig = new ControlLibs.ButtonEx.ButtonEx();
            this.btnTestTraderServer = new ControlLibs.ButtonEx.ButtonEx();
            this.lblTraderServerTestReport = new ControlLibs.LabelEx.LabelEx();
            this.chkPreStartMarket = new ControlLibs.CheckBoxEx.CheckBoxEx();
            this.txtPriceDiffWork = new ControlLibs.NumberTextBoxEx.NumberTextBoxEx();
            this.labelEx10 = new ControlLibs.LabelEx.LabelEx();
            this.btnHideShowPass = new ControlLibs.ButtonEx.ButtonEx();
            this.txtTraderServerPassword = new ControlLibs.TextBoxEx.TextBoxEx();
            this.labelEx11 = new ControlLibs.LabelEx.LabelEx();
            this.txtTraderServerPort = new ControlLibs.NumberTextBoxEx.NumberTextBoxEx();
            this.labelEx9 = new ControlLibs.LabelEx.LabelEx();
            this.txtTraderServerIP = new ControlLibs.TextBoxEx.TextBoxEx();
            this.labelEx7 = new ControlLibs.LabelEx.LabelEx();
            this.txtOrderTimeLen = new ControlLibs.NumberTextBoxEx.NumberTextBoxEx();
            this.labelEx15 = new ControlLibs.LabelEx.LabelEx();
            this.tcConfig.SuspendLayout();
            this.tpEmail.SuspendLayout();
            this.tpAutoPlaceOrder.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcConfig
            // 
            this.tcConfig.Controls.Add(this.tpEmail);
            this.tcConfig.Controls.Add(this.tpAutoPlaceOrder);
            this.tcConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcConfig.Location = new System.Drawing.Point(0, 0);
            this.tcConfig.Name = "tcConfig";
            this.tcConfig.SelectedIndex = 0;
            this.tcConfig.Size = new System.Drawing.Size(910, 491);
            this.tcConfig.TabIndex = 0;
            // 
            // tpEmail
            // 
            this.tpEmail.Controls.Add(this.txtEmailTimeLen);
            this.tpEmail.Controls.Add(this.labelEx14);
            this.tpEmail.Controls.Add(this.txtEmailReciveAddr);
            this.tpEmail.Controls.Add(this.labelEx13);
            this.tpEmail.Controls.Add(this.chkEnableNotice);
            this.tpEmail.Controls.Add(this.chkSmtpSSL);
            this.tpEmail.Controls.Add(this.labelEx8);
            this.tpEmail.Controls.Add(this.btnSaveEmailConfig);
            this.tpEmail.Controls.Add(this.btnSendTestMail);
            this.tpEmail.Controls.Add(this.lblEmailTestReport);
            this.tpEmail.Controls.Add(this.txtNoticeCacheTime);
            this.tpEmail.Controls.Add(this.txtPriceDiffNotice);
            this.tpEmail.Controls.Add(this.labelEx5);
            this.tpEmail.Controls.Add(this.labelEx6);
            this.tpEmail.Controls.Add(this.txtSmtpPassword);
            this.tpEmail.Controls.Add(this.txtSmtpAccount);
            this.tpEmail.Controls.Add(this.labelEx3);
            this.tpEmail.Controls.Add(this.labelEx4);
            this.tpEmail.Controls.Add(this.txtSmtpPort);
            this.tpEmail.Controls.Add(this.txtSmtpServer);
            this.tpEmail.Controls.Add(this.labelEx2);
            this.tpEmail.Controls.Add(this.labelEx1);
            this.tpEmail.Location = new System.Drawing.Point(8, 39);
            this.tpEmail.Name = "tpEmail";
            this.tpEmail.Padding = new System.Windows.Forms.Padding(3);
            this.tpEmail.Size = new System.Drawing.Size(894, 444);
            this.tpEmail.TabIndex = 0;
            this.tpEmail.Text = "差价邮件通知";
            this.tpEmail.UseVisualStyleBackColor = true;
            // 
            // txtEmailTimeLen
            // 
            this.txtEmailTimeLen.DecimalDigits = 0;
            this.txtEmailTimeLen.Location = new System.Drawing.Point(193, 188);
            this.txtEmailTimeLen.Name = "txtEmailTimeLen";
            this.txtEmailTimeLen.Size = new System.Drawing.Size(220, 35);
            this.txtEmailTimeLen.TabIndex = 21;
            this.txtEmailTimeLen.Text = "0";
            // 
            // labelEx14
            // 
            this.labelEx14.Location = new System.Drawing.Point(6, 191);
            this.labelEx14.Name = "labelEx14";
            this.labelEx14.Size = new System.Drawing.Size(181, 24);
            this.labelEx14.TabIndex = 20;
            this.labelEx14.Text = "差价持续(秒)：";
            this.labelEx14.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtEmailReciveAddr
            // 
            this.txtEmailReciveAddr.Location = new System.Drawing.Point(648, 188);
            this.txtEmailReciveAddr.Name = "txtEmailReciveAddr";
            this.txtEmailReciveAddr.Size = new System.Drawing.Size(220, 35);
            this.txtEmailReciveAddr.TabIndex = 19;
            // 
            // labelEx13
            // 
            this.labelEx13.Location = new System.Drawing.Point(461, 192);
            this.labelEx13.Name = "labelEx13";
            this.labelEx13.Size = new System.Drawing.Size(181, 24);
            this.labelEx13.TabIndex = 18;
            this.labelEx13.Text = "通知接收邮箱：";
            this.labelEx13.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // chkEnableNotice
            // 
            this.chkEnableNotice.AutoSize = true;
            this.chkEnableNotice.Location = new System.Drawing.Point(647, 242);
            this.chkEnableNotice.Name = "chkEnableNotice";
            this.chkEnableNotice.Size = new System.Drawing.Size(186, 28);
            this.chkEnableNotice.TabIndex = 17;
            this.chkEnableNotice.Text = "启用邮件提醒";
            this.chkEnableNotice.UseVisualStyleBackColor = true;
            // 
            // chkSmtpSSL
            // 
            this.chkSmtpSSL.AutoSize = true;
            this.chkSmtpSSL.Location = new System.Drawing.Point(742, 30);
            this.chkSmtpSSL.Name = "chkSmtpSSL";
            this.chkSmtpSSL.Size = new System.Drawing.Size(126, 28);
            this.chkSmtpSSL.TabIndex = 16;
            this.chkSmtpSSL.Text = "启用SSL";
            this.chkSmtpSSL.UseVisualStyleBackColor = true;
            // 
            // labelEx8
            // 
            this.labelEx8.AutoSize = true;
            this.labelEx8.ForeColor = System.Drawing.Color.Red;
            this.labelEx8.Location = new System.Drawing.Point(125, 283);
            this.labelEx8.Name = "labelEx8";
            this.labelEx8.Size = new System.Drawing.Size(82, 24);
            this.labelEx8.TabIndex = 15;
            this.labelEx8.Text = "提示：";
            // 
            // btnSaveEmailConfig
            // 
            this.btnSaveEmailConfig.Location = new System.Drawing.Point(507, 338);
            this.btnSaveEmailConfig.Name = "btnSaveEmailConfig";
            this.btnSaveEmailConfig.Size = new System.Drawing.Size(250, 75);
            this.btnSaveEmailConfig.TabIndex = 14;
            this.btnSaveEmailConfig.Text = "保存配置";
            this.btnSaveEmailConfig.UseVisualStyleBackColor = true;
            this.btnSaveEmailConfig.Click += new System.EventHandler(this.btnSaveEmailConfig_Click);
            // 
            // btnSendTestMail
            // 
            this.btnSendTestMail.Location = new System.Drawing.Point(181, 338);
            this.btnSendTestMail.Name = "btnSendTestMail";
            this.btnSendTestMail.Size = new System.Drawing.Size(250, 75);
            this.btnSendTestMail.TabIndex = 13;
            this.btnSendTestMail.Text = "发送测试邮件";
            this.btnSendTestMail.UseVisualStyleBackColor = true;
            this.btnSendTestMail.Click += new System.EventHandler(this.btnSendTestMail_Click);
            // 
            // lblEmailTestReport
            // 
            this.lblEmailTestReport.AutoSize = true;
            this.lblEmailTestReport.ForeColor = System.Drawing.Color.Blue;
            this.lblEmailTestReport.Location = new System.Drawing.Point(214, 283);
            this.lblEmailTestReport.Name = "lblEmailTestReport";
            this.lblEmailTestReport.Size = new System.Drawing.Size(394, 24);
            this.lblEmailTestReport.TabIndex = 12;
            this.lblEmailTestReport.Text = "如何配置邮箱提示，请咨询专业人士";
            // 
            // txtNoticeCacheTime
            // 
            this.txtNoticeCacheTime.DecimalDigits = 0;
            this.txtNoticeCacheTime.Location = new System.Drawing.Point(647, 135);
            this.txtNoticeCacheTime.Name = "txtNoticeCacheTime";
            this.txtNoticeCacheTime.Size = new System.Drawing.Size(220, 35);
            this.txtNoticeCacheTime.TabIndex = 11;
            this.txtNoticeCacheTime.Text = "1000";
            // 
            // txtPriceDiffNotice
            // 
            this.txtPriceDiffNotice.Location = new System.Drawing.Point(193, 135);
            this.txtPriceDiffNotice.Name = "txtPriceDiffNotice";
            this.txtPriceDiffNotice.Size = new System.Drawing.Size(220, 35);
            this.txtPriceDiffNotice.TabIndex = 10;
            this.txtPriceDiffNotice.Text = "0.7";
            // 
            // labelEx5
            // 
            this.labelEx5.Location = new System.Drawing.Point(419, 140);
            this.labelEx5.Name = "labelEx5";
            this.labelEx5.Size = new System.Drawing.Size(222, 24);
            this.labelEx5.TabIndex = 9;
            this.labelEx5.Text = "缓存间隔(秒)：";
            this.labelEx5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelEx6
            // 
            this.labelEx6.Location = new System.Drawing.Point(6, 138);
            this.labelEx6.Name = "labelEx6";
            this.labelEx6.Size = new System.Drawing.Size(181, 24);
            this.labelEx6.TabIndex = 8;
            this.labelEx6.Text = "提醒差价(%)：";
            this.labelEx6.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtSmtpPassword
            // 
            this.txtSmtpPassword.Location = new System.Drawing.Point(648, 82);
            this.txtSmtpPassword.Name = "txtSmtpPassword";
            this.txtSmtpPassword.PasswordChar = '*';
            this.txtSmtpPassword.Size = new System.Drawing.Size(220, 35);
            this.txtSmtpPassword.TabIndex = 7;
            // 
            // txtSmtpAccount
            // 
            this.txtSmtpAccount.Location = new System.Drawing.Point(193, 82);
            this.txtSmtpAccount.Name = "txtSmtpAccount";
            this.txtSmtpAccount.Size = new System.Drawing.Size(220, 35);
            this.txtSmtpAccount.TabIndex = 6;
            // 
            // labelEx3
            // 
            this.labelEx3.Location = new System.Drawing.Point(419, 88);
            this.labelEx3.Name = "labelEx3";
            this.labelEx3.Size = new System.Drawing.Size(222, 24);
            this.labelEx3.TabIndex = 5;
            this.labelEx3.Text = "邮箱登录密码：";
            this.labelEx3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelEx4
            // 
            this.labelEx4.Location = new System.Drawing.Point(6, 86);
            this.labelEx4.Name = "labelEx4";
            this.labelEx4.Size = new System.Drawing.Size(181, 24);
            this.labelEx4.TabIndex = 4;
            this.labelEx4.Text = "邮件登录账户：";
            this.labelEx4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtSmtpPort
            // 
            this.txtSmtpPort.DecimalDigits = 0;
            this.txtSmtpPort.Location = new System.Drawing.Point(648, 28);
            this.txtSmtpPort.Name = "txtSmtpPort";
            this.txtSmtpPort.Size = new System.Drawing.Size(85, 35);
            this.txtSmtpPort.TabIndex = 3;
            // 
            // txtSmtpServer
            // 
            this.txtSmtpServer.Location = new System.Drawing.Point(193, 27);
            this.txtSmtpServer.Name = "txtSmtpServer";
            this.txtSmtpServer.Size = new System.Drawing.Size(220, 35);
            this.txtSmtpServer.TabIndex = 2;
            // 
            // labelEx2
            // 
            this.labelEx2.Location = new System.Drawing.Point(423, 33);
            this.labelEx2.Name = "labelEx2";
            this.labelEx2.Size = new System.Drawing.Size(218, 24);
            this.labelEx2.TabIndex = 1;
            this.labelEx2.Text = "SMTP端口号：";
            this.labelEx2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelEx1
            // 
            this.labelEx1.Location = new System.Drawing.Point(0, 32);
            this.labelEx1.Name = "labelEx1";
            this.labelEx1.Size = new System.Drawing.Size(183, 23);
            this.labelEx1.TabIndex = 0;
            this.labelEx1.Text = "SMTP服务器：";
            this.labelEx1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tpAutoPlaceOrder
            // 
            this.tpAutoPlaceOrder.Controls.Add(this.txtOrderTimeLen);
            this.tpAutoPlaceOrder.Controls.Add(this.labelEx15);
            this.tpAutoPlaceOrder.Controls.Add(this.chkAutoStopRule);
            this.tpAutoPlaceOrder.Controls.Add(this.chkAutoStartRule);
            this.tpAutoPlaceOrder.Controls.Add(this.labelEx12);
            this.tpAutoPlaceOrder.Controls.Add(this.btnSaveTraderConfig);
            this.tpAutoPlaceOrder.Controls.Add(this.btnTestTraderServer);
            this.tpAutoPlaceOrder.Controls.Add(this.lblTraderServerTestReport);
            this.tpAutoPlaceOrder.Controls.Add(this.chkPreStartMarket);
            this.tpAutoPlaceOrder.Controls.Add(this.txtPriceDiffWork);
            this.tpAutoPlaceOrder.Controls.Add(this.labelEx10);
            this.tpAutoPlaceOrder.Controls.Add(this.btnHideShowPass);
            this.tpAutoPlaceOrder.Controls.Add(this.txtTraderServerPassword);
            this.tpAutoPlaceOrder.Controls.Add(this.labelEx11);
            this.tpAutoPlaceOrder.Controls.Add(this.txtTraderServerPort);
            this.tpAutoPlaceOrder.Controls.Add(this.labelEx9);
            this.tpAutoPlaceOrder.Controls.Add(this.txtTraderServerIP);
            this.tpAutoPlaceOrder.Controls.Add(this.labelEx7);
            this.tpAutoPlaceOrder.Location = new System.Drawing.Point(8, 39);
            this.tpAutoPlaceOrder.Name = "tpAutoPlaceOrder";
            this.tpAutoPlaceOrder.Padding = new System.Windows.Forms.Padding(3);
            this.tpAutoPlaceOrder.Size = new System.Drawing.Size(894, 444);
            this.tpAutoPlaceOrder.TabIndex = 1;
            this.tpAutoPlaceOrder.Text = "自动启用策略";
            this.tpAutoPlaceOrder.UseVisualStyleBackColor = true;
            // 
            // chkAutoStopRule
            // 
            this.chkAutoStopRule.AutoSize = true;
            this.chkAutoStopRule.Location = new System.Drawing.Point(549, 235);
            this.chkAutoStopRule.Name = "chkAutoStopRule";
            this.chkAutoStopRule.Size = new System.Drawing.Size(234, 28);
            this.chkAutoStopRule.TabIndex = 21;
            this.chkAutoStopRule.Text = "自动停用套利策略";
            this.chkAutoStopRule.UseVisualStyleBackColor = true;
            // 
            // chkAutoStartRule
            // 
            this.chkAutoStartRule.AutoSize = true;
            this.chkAutoStartRule.Location = new System.Drawing.Point(283, 235);
            this.chkAutoStartRule.Name = "chkAutoStartRule";
            this.chkAutoStartRule.Size = new System.Drawing.Size(234, 28);
            this.chkAutoStartRule.TabIndex = 20;
            this.chkAutoStartRule.Text = "自动启动套利策略";
            this.chkAutoStartRule.UseVisualStyleBackColor = true;
            // 
            // labelEx12
            // 
            this.labelEx12.AutoSize = true;
            this.labelEx12.ForeColor = System.Drawing.Color.Red;
            this.labelEx12.Location = new System.Drawing.Point(125, 294);
            this.labelEx12.Name = "labelEx12";
            this.labelEx12.Size = new System.Drawing.Size(82, 24);
            this.labelEx12.TabIndex = 19;
            this.labelEx12.Text = "提示：";
            // 
            // btnSaveTraderConfig
            // 
            this.btnSaveTraderConfig.Location = new System.Drawing.Point(499, 338);
            this.btnSaveTraderConfig.Name = "btnSaveTraderConfig";
            this.btnSaveTraderConfig.Size = new System.Drawing.Size(250, 75);
            this.btnSaveTraderConfig.TabIndex = 18;
            this.btnSaveTraderConfig.Text = "保存配置";
            this.btnSaveTraderConfig.UseVisualStyleBackColor = true;
            this.btnSaveTraderConfig.Click += new System.EventHandler(this.btnSaveTraderConfig_Click);
            // 
            // btnTestTraderServer
            // 
            this.btnTestTraderServer.Location = new System.Drawing.Point(173, 338);
            this.btnTestTraderServer.Name = "btnTestTraderServer";
            this.btnTestTraderServer.Size = new System.Drawing.Size(250, 75);
            this.btnTestTraderServer.TabIndex = 17;
            this.btnTestTraderServer.Text = "测试连接状态";
            this.btnTestTraderServer.UseVisualStyleBackColor = true;
            this.btnTestTraderServer.Click += new System.EventHandler(this.btnTestTraderServer_Click);
            // 
            // lblTraderServerTestReport
            // 
            this.lblTraderServerTestReport.AutoSize = true;
            this.lblTraderServerTestReport.ForeColor = System.Drawing.Color.Blue;
            this.lblTraderServerTestReport.Location = new System.Drawing.Point(214, 294);
            this.lblTraderServerTestReport.Name = "lblTraderServerTestReport";
            this.lblTraderServerTestReport.Size = new System.Drawing.Size(274, 24);
            this.lblTraderServerTestReport.TabIndex = 16;
            this.lblTraderServerTestReport.Text = "配置完毕后建议测试连接";
            // 
            // chkPreStartMarket
            // 
            this.chkPreStartMarket.AutoSize = true;
            this.chkPreStartMarket.Location = new System.Drawing.Point(283, 189);
            this.chkPreStartMarket.Name = "chkPreStartMarket";
            this.chkPreStartMarket.Size = new System.Drawing.Size(378, 28);
            this.chkPreStartMarket.TabIndex = 14;
            this.chkPreStartMarket.Text = "自动启停交易服务器的策略开启";
            this.chkPreStartMarket.UseVisualStyleBackColor = true;
            // 
            // txtPriceDiffWork
            // 
            this.txtPriceDiffWork.DecimalDigits = 2;
            this.txtPriceDiffWork.Location = new System.Drawing.Point(283, 132);
            this.txtPriceDiffWork.Name = "txtPriceDiffWork";
            this.txtPriceDiffWork.Size = new System.Drawing.Size(85, 35);
            this.txtPriceDiffWork.TabIndex = 13;
            // 
            // labelEx10
            // 
            this.labelEx10.Location = new System.Drawing.Point(6, 136);
            this.labelEx10.Name = "labelEx10";
            this.labelEx10.Size = new System.Drawing.Size(271, 23);
            this.labelEx10.TabIndex = 12;
            this.labelEx10.Text = "满足差价时启动(%)：";
            this.labelEx10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnHideShowPass
            // 
            this.btnHideShowPass.Location = new System.Drawing.Point(769, 75);
            this.btnHideShowPass.Name = "btnHideShowPass";
            this.btnHideShowPass.Size = new System.Drawing.Size(99, 47);
            this.btnHideShowPass.TabIndex = 11;
            this.btnHideShowPass.Text = "显示";
            this.btnHideShowPass.UseVisualStyleBackColor = true;
            this.btnHideShowPass.Click += new System.EventHandler(this.btnHideShowPass_Click);
            // 
            // txtTraderServerPassword
            // 
            this.txtTraderServerPassword.Location = new System.Drawing.Point(549, 80);
            this.txtTraderServerPassword.Name = "txtTraderServerPassword";
            this.txtTraderServerPassword.PasswordChar = '*';
            this.txtTraderServerPassword.Size = new System.Drawing.Size(213, 35);
            this.txtTraderServerPassword.TabIndex = 10;
            // 
            // labelEx11
            // 
            this.labelEx11.Location = new System.Drawing.Point(374, 84);
            this.labelEx11.Name = "labelEx11";
            this.labelEx11.Size = new System.Drawing.Size(169, 23);
            this.labelEx11.TabIndex = 9;
            this.labelEx11.Text = "控制密码：";
            this.labelEx11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTraderServerPort
            // 
            this.txtTraderServerPort.DecimalDigits = 0;
            this.txtTraderServerPort.Location = new System.Drawing.Point(283, 80);
            this.txtTraderServerPort.Name = "txtTraderServerPort";
            this.txtTraderServerPort.Size = new System.Drawing.Size(85, 35);
            this.txtTraderServerPort.TabIndex = 8;
            // 
            // labelEx9
            // 
            this.labelEx9.Location = new System.Drawing.Point(6, 84);
            this.labelEx9.Name = "labelEx9";
            this.labelEx9.Size = new System.Drawing.Size(271, 23);
            this.labelEx9.TabIndex = 5;
            this.labelEx9.Text = "交易服务器端口号：";
            this.labelEx9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTraderServerIP
            // 
            this.txtTraderServerIP.Location = new System.Drawing.Point(283, 24);
            this.txtTraderServerIP.Name = "txtTraderServerIP";
            this.txtTraderServerIP.Size = new System.Drawing.Size(585, 35);
            this.txtTraderServerIP.TabIndex = 4;
            // 
            // labelEx7
            // 
            this.labelEx7.Location = new System.Drawing.Point(30, 28);
            this.labelEx7.Name = "labelEx7";
            this.labelEx7.Size = new System.Drawing.Size(247, 23);
            this.labelEx7.TabIndex = 3;
            this.labelEx7.Text = "交易服务器地址：";
            this.labelEx7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtOrderTimeLen
            // 
            this.txtOrderTimeLen.DecimalDigits = 0;
            this.txtOrderTimeLen.Location = new System.Drawing.Point(580, 132);
            this.txtOrderTimeLen.Name = "txtOrderTimeLen";
            this.txtOrderTimeLen.Size = new System.Drawing.Size(85, 35);
            this.txtOrderTimeLen.TabIndex = 23;
            // 
            // labelEx15
            // 
            this.labelEx15.Location = new System.Drawing.Point(390, 136);
            this.labelEx15.Name = "labelEx15";
            this.labelEx15.Size = new System.Drawing.Size(184, 23);
            this.labelEx15.TabIndex = 22;
            this.labelEx15.Text = "差价持续(秒)：";
            this.labelEx15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FrmBaseConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(910, 491);
            this.Controls.Add(this.tcConfig);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmBaseConfig";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "基础配置";
            this.Load += new System.EventHandler(this.FrmBaseConfig_Load);
            this.tcConfig.ResumeLayout(false);
            this.tpEmail.ResumeLayout(false);
            this.tpEmail.PerformLayout();
            this.tpAutoPlaceOrder.ResumeLayout(false);
            this.tpAutoPlaceOrder.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ControlLibs.TabControlEx.TabControlEx tcConfig;
        private System.Windows.Forms.TabPage tpEmail;
        private System.Windows.Forms.TabPage tpAutoPlaceOrder;
        private ControlLibs.LabelEx.LabelEx labelEx1;
        private ControlLibs.LabelEx.LabelEx labelEx2;
        private ControlLibs.TextBoxEx.TextBoxEx txtSmtpServer;
        private ControlLibs.NumberTextBoxEx.NumberTextBoxEx txtSmtpPort;
        private ControlLibs.TextBoxEx.TextBoxEx txtSmtpAccount;
        private ControlLibs.LabelEx.LabelEx labelEx3;
        private ControlLibs.LabelEx.LabelEx labelEx4;
        private ControlLibs.TextBoxEx.TextBoxEx txtSmtpPassword;
        private ControlLibs.LabelEx.LabelEx labelEx5;
        private ControlLibs.LabelEx.LabelEx labelEx6;
        private ControlLibs.NumberTextBoxEx.NumberTextBoxEx txtNoticeCacheTime;
        private ControlLibs.NumberTextBoxEx.NumberTextBoxEx txtPriceDiffNotice;
        private ControlLibs.LabelEx.LabelEx lblEmailTestReport;
        private ControlLibs.ButtonEx.ButtonEx btnSaveEmailConfig;
        private ControlLibs.ButtonEx.ButtonEx btnSendTestMail;
        private ControlLibs.LabelEx.LabelEx labelEx8;
        private ControlLibs.CheckBoxEx.CheckBoxEx chkSmtpSSL;
        private ControlLibs.CheckBoxEx.CheckBoxEx chkEnableNotice;
        private ControlLibs.LabelEx.LabelEx labelEx9;
        private ControlLibs.TextBoxEx.TextBoxEx txtTraderServerIP;
        private ControlLibs.LabelEx.LabelEx labelEx7;
        private ControlLibs.TextBoxEx.TextBoxEx txtTraderServerPassword;
        private ControlLibs.LabelEx.LabelEx labelEx11;
        private ControlLibs.NumberTextBoxEx.NumberTextBoxEx txtTraderServerPort;
        private ControlLibs.ButtonEx.ButtonEx btnHideShowPass;
        private ControlLibs.NumberTextBoxEx.NumberTextBoxEx txtPriceDiffWork;
        private ControlLibs.LabelEx.LabelEx labelEx10;
        private ControlLibs.CheckBoxEx.CheckBoxEx chkPreStartMarket;
        private ControlLibs.LabelEx.LabelEx labelEx12;
        private ControlLibs.ButtonEx.ButtonEx btnSaveTraderConfig;
        private ControlLibs.ButtonEx.ButtonEx btnTestTraderServer;
        private ControlLibs.LabelEx.LabelEx lblTraderServerTestReport;
        private ControlLibs.CheckBoxEx.CheckBoxEx chkAutoStartRule;
        private ControlLibs.CheckBoxEx.CheckBoxEx chkAutoStopRule;
        private ControlLibs.TextBoxEx.TextBoxEx txtEmailReciveAddr;
        private ControlLibs.LabelEx.LabelEx labelEx13;
        private ControlLibs.NumberTextBoxEx.NumberTextBoxEx txtEmailTimeLen;
        private ControlLibs.LabelEx.LabelEx labelEx14;
        private ControlLibs.NumberTextBoxEx.NumberTextBoxEx txtOrderTimeLen;
        private ControlLibs.LabelEx.LabelEx labelEx15;






    }
}
