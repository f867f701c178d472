namespace GalveVio
{
    partial class FrmMain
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.tabControlEx1 = new ControlLibs.TabControlEx.TabControlEx();
            this.tpMonitor = new System.Windows.Forms.TabPage();
            this.panelEx2 = new ControlLibs.PanelEx.PanelEx();
            this.dgvList = new ControlLibs.DataGridViewEx.DataGridViewEx();
            this.RowID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Symbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SpotExchange = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FutureExchange = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SpotBids1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FutureAsks1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PriceDiff = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SpotAsks1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FutureBids1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PriceDiffRev = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FundingFee = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UpdateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RecommandAction = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelEx1 = new ControlLibs.PanelEx.PanelEx();
            this.chkBAC = new ControlLibs.CheckBoxEx.CheckBoxEx();
            this.chkBA = new ControlLibs.CheckBoxEx.CheckBoxEx();
            this.chkHBP = new ControlLibs.CheckBoxEx.CheckBoxEx();
            this.chkHB = new ControlLibs.CheckBoxEx.CheckBoxEx();
            this.chkOKP = new ControlLibs.CheckBoxEx.CheckBoxEx();
            this.chkOK = new ControlLibs.CheckBoxEx.CheckBoxEx();
            this.btnConfig = new ControlLibs.ButtonEx.ButtonEx();
            this.tabControlEx1.SuspendLayout();
            this.tpMonitor.SuspendLayout();
            this.panelEx2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvList)).BeginInit();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlEx1
            // 
            this.tabControlEx1.Controls.Add(this.tpMonitor);
            this.tabControlEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlEx1.Location = new System.Drawing.Point(0, 0);
            this.tabControlEx1.Name = "tabControlEx1";
            this.tabControlEx1.SelectedIndex = 0;
            this.tabControlEx1.Size = new System.Drawing.Size(2278, 1147);
            this.tabControlEx1.TabIndex = 0;
            // 
            // tpMonitor
            // 
            this.tpMonitor.Controls.Add(this.panelEx2);
            this.tpMonitor.Controls.Add(this.panelEx1);
            this.tpMonitor.Location = new System.Drawing.Point(8, 39);
            this.tpMonitor.Name = "tpMonitor";
            this.tpMonitor.Padding = new System.Windows.Forms.Padding(3);
            this.tpMonitor.Size = new System.Drawing.Size(2262, 1100);
            this.tpMonitor.TabIndex = 0;
            this.tpMonitor.Text = "差价监视";
            this.tpMonitor.UseVisualStyleBackColor = true;
            // 
            // panelEx2
            // 
            this.panelEx2.Controls.Add(this.dgvList);
            this.panelEx2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx2.Location = new System.Drawing.Point(3, 61);
            this.panelEx2.Name = "panelEx2";
            this.panelEx2.Size = new System.Drawing.Size(2256, 1036);
            this.panelEx2.TabIndex = 1;
            // 
            // dgvList
            // 
            this.dgvList.AllowUserToAddRows = false;
            this.dgvList.AllowUserToDeleteRows = false;
            this.dgvList.AllowUserToResizeRows = false;
            this.dgvList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.RowID,
            this.Symbol,
            this.SpotExchange,
            this.FutureExchange,
            this.SpotBids1,
            this.FutureAsks1,
            this.PriceDiff,
            this.SpotAsks1,
            this.FutureBids1,
            this.PriceDiffRev,
            this.FundingFee,
            this.UpdateTime,
            this.RecommandAction});
            this.dgvList.DisplaySumRowHeader = false;
            this.dgvList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvList.Location = new System.Drawing.Point(0, 0);
            this.dgvList.MergeColumnNames = ((System.Collections.Generic.List<string>)(resources.GetObject("dgvList.MergeColumnNames")));
            this.dgvList.MultiSelect = false;
            this.dgvList.Name = "dgvList";
            this.dgvList.ReadOnly = true;
            this.dgvList.RowHeadersVisible = false;
            this.dgvList.RowTemplate.Height = 23;
            this.dgvList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvList.Size = new System.Drawing.Size(2256, 1036);
            this.dgvList.SummaryColumns = new string[0];
            this.dgvList.SummaryRowBackColor = System.Drawing.Color.White;
            this.dgvList.SummaryRowSpace = 0;
            this.dgvList.SummaryRowVisible = false;
            this.dgvList.SumRowHeaderText = "合计";
            this.dgvList.SumRowHeaderTextBold = true;
            this.dgvList.TabIndex = 0;
            // 
            // RowID
            // 
            this.RowID.HeaderText = "记录代码";
            this.RowID.Name = "RowID";
            this.RowID.ReadOnly = true;
            this.RowID.Visible = false;
            // 
            // Symbol
            // 
            this.Symbol.HeaderText = "交易对";
            this.Symbol.Name = "Symbol";
            this.Symbol.ReadOnly = true;
            // 
            // SpotExchange
            // 
            this.SpotExchange.HeaderText = "现货交易所";
            this.SpotExchange.Name = "SpotExchange";
            this.SpotExchange.ReadOnly = true;
            // 
            // FutureExchange
            // 
            this.FutureExchange.HeaderText = "合约交易所";
            this.FutureExchange.Name = "FutureExchange";
            this.FutureExchange.ReadOnly = true;
            // 
            // SpotBids1
            // 
            this.SpotBids1.HeaderText = "现货买一";
            this.SpotBids1.Name = "SpotBids1";
            this.SpotBids1.ReadOnly = true;
            // 
            // FutureAsks1
            // 
            this.FutureAsks1.HeaderText = "合约卖一";
            this.FutureAsks1.Name = "FutureAsks1";
            this.FutureAsks1.ReadOnly = true;
            // 
            // PriceDiff
            // 
            this.PriceDiff.HeaderText = "现空期多差价";
            this.PriceDiff.Name = "PriceDiff";
            this.PriceDiff.ReadOnly = true;
            // 
            // SpotAsks1
            // 
            this.SpotAsks1.HeaderText = "现货卖一";
            this.SpotAsks1.Name = "SpotAsks1";
            this.SpotAsks1.ReadOnly = true;
            // 
            // FutureBids1
            // 
            this.FutureBids1.HeaderText = "合约买一";
            this.FutureBids1.Name = "FutureBids1";
            this.FutureBids1.ReadOnly = true;
            // 
            // PriceDiffRev
            // 
            this.PriceDiffRev.HeaderText = "现多期空差价";
            this.PriceDiffRev.Name = "PriceDiffRev";
            this.PriceDiffRev.ReadOnly = true;
            // 
            // FundingFee
            // 
            this.FundingFee.HeaderText = "资金费";
            this.FundingFee.Name = "FundingFee";
            this.FundingFee.ReadOnly = true;
            // 
            // UpdateTime
            // 
            this.UpdateTime.HeaderText = "更新时间";
            this.UpdateTime.Name = "UpdateTime";
            this.UpdateTime.ReadOnly = true;
            // 
            // RecommandAction
            // 
            this.RecommandAction.HeaderText = "操作建议";
            this.RecommandAction.Name = "RecommandAction";
            this.RecommandAction.ReadOnly = true;
            // 
            // panelEx1
            // 
            this.panelEx1.Controls.Add(this.chkBAC);
            this.panelEx1.Controls.Add(this.chkBA);
            this.panelEx1.Controls.Add(this.chkHBP);
            this.panelEx1.Controls.Add(this.chkHB);
            this.panelEx1.Controls.Add(this.chkOKP);
            this.panelEx1.Controls.Add(this.chkOK);
            this.panelEx1.Controls.Add(this.btnConfig);
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelEx1.Location = new System.Drawing.Point(3, 3);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(2256, 58);
            this.panelEx1.TabIndex = 0;
            // 
            // chkBAC
            // 
            this.chkBAC.AutoSize = true;
            this.chkBAC.Checked = true;
            this.chkBAC.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBAC.Location = new System.Drawing.Point(777, 15);
            this.chkBAC.Name = "chkBAC";
            this.chkBAC.Size = new System.Drawing.Size(138, 28);
            this.chkBAC.TabIndex = 6;
            this.chkBAC.Text = "币安永续";
            this.chkBAC.UseVisualStyleBackColor = true;
            // 
            // chkBA
            // 
            this.chkBA.AutoSize = true;
            this.chkBA.Checked = true;
            this.chkBA.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBA.Location = new System.Drawing.Point(625, 15);
            this.chkBA.Name = "chkBA";
            this.chkBA.Size = new System.Drawing.Size(138, 28);
            this.chkBA.TabIndex = 5;
            this.chkBA.Text = "币安现货";
            this.chkBA.UseVisualStyleBackColor = true;
            // 
            // chkHBP
            // 
            this.chkHBP.AutoSize = true;
            this.chkHBP.Checked = true;
            this.chkHBP.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkHBP.Location = new System.Drawing.Point(471, 15);
            this.chkHBP.Name = "chkHBP";
            this.chkHBP.Size = new System.Drawing.Size(138, 28);
            this.chkHBP.TabIndex = 4;
            this.chkHBP.Text = "火币永续";
            this.chkHBP.UseVisualStyleBackColor = true;
            // 
            // chkHB
            // 
            this.chkHB.AutoSize = true;
            this.chkHB.Checked = true;
            this.chkHB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkHB.Location = new System.Drawing.Point(319, 15);
            this.chkHB.Name = "chkHB";
            this.chkHB.Size = new System.Drawing.Size(138, 28);
            this.chkHB.TabIndex = 3;
            this.chkHB.Text = "火币现货";
            this.chkHB.UseVisualStyleBackColor = true;
            // 
            // chkOKP
            // 
            this.chkOKP.AutoSize = true;
            this.chkOKP.Checked = true;
            this.chkOKP.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkOKP.Location = new System.Drawing.Point(164, 15);
            this.chkOKP.Name = "chkOKP";
            this.chkOKP.Size = new System.Drawing.Size(138, 28);
            this.chkOKP.TabIndex = 2;
            this.chkOKP.Text = "OKEx永续";
            this.chkOKP.UseVisualStyleBackColor = true;
            // 
            // chkOK
            // 
            this.chkOK.AutoSize = true;
            this.chkOK.Checked = true;
            this.chkOK.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkOK.Location = new System.Drawing.Point(12, 15);
            this.chkOK.Name = "chkOK";
            this.chkOK.Size = new System.Drawing.Size(138, 28);
            this.chkOK.TabIndex = 1;
            this.chkOK.Text = "OKEx现货";
            this.chkOK.UseVisualStyleBackColor = true;
            // 
            // btnConfig
            // 
            this.btnConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnConfig.Location = new System.Drawing.Point(2105, 4);
            this.btnConfig.Name = "btnConfig";
            this.btnConfig.Size = new System.Drawing.Size(148, 48);
            this.btnConfig.TabIndex = 0;
            this.btnConfig.Text = "基础配置";
            this.btnConfig.UseVisualStyleBackColor = true;
            this.btnConfig.Click += new System.EventHandler(this.btnConfig_Click);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(2278, 1147);
            this.Controls.Add(this.tabControlEx1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "期现套利行情监视";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.tabControlEx1.ResumeLayout(false);
            this.tpMonitor.ResumeLayout(false);
            this.panelEx2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvList)).EndInit();
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ControlLibs.TabControlEx.TabControlEx tabControlEx1;
        private System.Windows.Forms.TabPage tpMonitor;
        private ControlLibs.PanelEx.PanelEx panelEx2;
        private ControlLibs.PanelEx.PanelEx panelEx1;
        private ControlLibs.ButtonEx.ButtonEx btnConfig;
        private ControlLibs.DataGridViewEx.DataGridViewEx dgvList;
        private System.Windows.Forms.DataGridViewTextBoxColumn RowID;
        private System.Windows.Forms.DataGridViewTextBoxColumn Symbol;
        private System.Windows.Forms.DataGridViewTextBoxColumn SpotExchange;
        private System.Windows.Forms.DataGridViewTextBoxColumn FutureExchange;
        private System.Windows.Forms.DataGridViewTextBoxColumn SpotBids1;
        private System.Windows.Forms.DataGridViewTextBoxColumn FutureAsks1;
        private System.Windows.Forms.DataGridViewTextBoxColumn PriceDiff;
        private System.Windows.Forms.DataGridViewTextBoxColumn SpotAsks1;
        private System.Windows.Forms.DataGridViewTextBoxColumn FutureBids1;
        private System.Windows.Forms.DataGridViewTextBoxColumn PriceDiffRev;
        private System.Windows.Forms.DataGridViewTextBoxColumn FundingFee;
        private System.Windows.Forms.DataGridViewTextBoxColumn UpdateTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn RecommandAction;
        private ControlLibs.CheckBoxEx.CheckBoxEx chkBAC;
        private ControlLibs.CheckBoxEx.CheckBoxEx chkBA;
        private ControlLibs.CheckBoxEx.CheckBoxEx chkHBP;
        private ControlLibs.CheckBoxEx.CheckBoxEx chkHB;
        private ControlLibs.CheckBoxEx.CheckBoxEx chkOKP;
        private ControlLibs.CheckBoxEx.CheckBoxEx chkOK;
    }
}
