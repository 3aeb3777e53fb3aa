using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using BELMEVEL.Analytics.Interfaces;
using BELMEVEL.Analytics.Classes;
using BELMEVEL.Analytics.AdminTasks;



namespace BELMEVEL.Analytics
{
    public partial class FormSiteConvert : Form
    {
        /// <summary>
        /// Designer-generated layout; the CommandBars BeginInit/EndInit pair brackets the ActiveX
        /// setup so its OcxState is applied before the control initializes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSiteConvert));
            lvExecute = new System.Windows.Forms.ListView();
            chExecuteTask = new System.Windows.Forms.ColumnHeader();
            chExecuteStatus = new System.Windows.Forms.ColumnHeader();
            chExecuteMessage = new System.Windows.Forms.ColumnHeader();
            ProgressBar = new System.Windows.Forms.ProgressBar();
            CommandBars = new AxXtremeCommandBars.AxCommandBars();
            pnlConvert= new System.Windows.Forms.Panel();
            chkTransaction = new System.Windows.Forms.CheckBox();
            lblPrompt1 = new System.Windows.Forms.Label();
            lblPrompt2 = new System.Windows.Forms.Label();
            chkSQL = new System.Windows.Forms.CheckBox();
            chkOLAP = new System.Windows.Forms.CheckBox();
            chkSSIS = new System.Windows.Forms.CheckBox();
            chkCreateOnly = new System.Windows.Forms.CheckBox();
            btnConvert = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(CommandBars)).BeginInit();
            pnlConvert.SuspendLayout();
            SuspendLayout();
            // 
            // lvExecute
            // 
            lvExecute.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { chExecuteTask, chExecuteStatus, chExecuteMessage });
            lvExecute.FullRowSelect = true;
            lvExecute.Location = new System.Drawing.Point(9, 192);
            lvExecute.Margin = new System.Windows.Forms.Padding(0);
            lvExecute.Name = "lvExecute";
            lvExecute.Size = new System.Drawing.Size(668, 265);
            lvExecute.TabIndex = 40;
            lvExecute.UseCompatibleStateImageBehavior = false;
            lvExecute.View = System.Windows.Forms.View.Details;
            // 
            // chExecuteTask
            // 
            chExecuteTask.Text = "Task";
            chExecuteTask.Width = 250;
            // 
            // chExecuteStatus
            // 
            chExecuteStatus.Text = "Status";
            chExecuteStatus.Width = 80;
            // 
            // chExecuteMessage
            // 
            chExecuteMessage.Text = "Message";
            chExecuteMessage.Width = 300;
            // 
            // ProgressBar
            // 
            ProgressBar.Location = new System.Drawing.Point(195, 487);
            ProgressBar.Name = "ProgressBar";
            ProgressBar.Size = new System.Drawing.Size(130, 16);
            ProgressBar.TabIndex = 39;
            // 
            // CommandBars
            // 
            CommandBars.Enabled = true;
            CommandBars.Location = new System.Drawing.Point(105, 487);
            CommandBars.Name = "CommandBars";
            CommandBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("CommandBars.OcxState")));
            CommandBars.Size = new System.Drawing.Size(24, 24);
            CommandBars.TabIndex = 38;
            CommandBars.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(CommandBars_GetClientBordersWidth);
            // 
            // pnlConvert
            // 
            pnlConvert.Controls.Add(chkTransaction);
            pnlConvert.Controls.Add(lblPrompt1);
            pnlConvert.Controls.Add(lblPrompt2);
            pnlConvert.Controls.Add(chkSQL);
            pnlConvert.Controls.Add(chkOLAP);
            pnlConvert.Controls.Add(chkSSIS);
            pnlConvert.Controls.Add(chkCreateOnly);
            pnlConvert.Controls.Add(btnConvert);
            pnlConvert.Controls.Add(btnCancel);
            pnlConvert.Dock = System.Windows.Forms.DockStyle.Top;
            pnlConvert.Location = new System.Drawing.Point(0, 0);
            pnlConvert.Name = "pnlConvert";
            pnlConvert.Size = new System.Drawing.Size(686, 176);
            pnlConvert.TabIndex = 41;
            // 
            // chkTransaction
            // 
            chkTransaction.AutoSize = true;
            chkTransaction.Location = new System.Drawing.Point(40, 127);
            chkTransaction.Name = "chkTransaction";
            chkTransaction.Size = new System.Drawing.Size(228, 17);
            chkTransaction.TabIndex = 8;
            chkTransaction.Text = "Re create SSIS Packages with Transaction";
            chkTransaction.UseVisualStyleBackColor = true;
            // 
            // lblPrompt1
            // 
            lblPrompt1.AutoSize = true;
            lblPrompt1.Location = new System.Drawing.Point(13, 13);
            lblPrompt1.Name = "lblPrompt1";
            lblPrompt1.Size = new System.Drawing.Size(309, 13);
            lblPrompt1.TabIndex = 0;
            lblPrompt1.Text = "This will convert Site '%1' to the BELMEVEL %2 database format.";
            // 
            // lblPrompt2
            // 
            lblPrompt2.AutoSize = true;
            lblPrompt2.Location = new System.Drawing.Point(13, 30);
            lblPrompt2.Name = "lblPrompt2";
            lblPrompt2.Size = new System.Drawing.Size(186, 13);
            lblPrompt2.TabIndex = 1;
            lblPrompt2.Text = "The following items will be converted:";
            // 
            // chkSQL
            // 
            chkSQL.AutoSize = true;
            chkSQL.Checked = true;
            chkSQL.CheckState = System.Windows.Forms.CheckState.Checked;
            chkSQL.Enabled = false;
            chkSQL.Location = new System.Drawing.Point(25, 55);
            chkSQL.Name = "chkSQL";
            chkSQL.Size = new System.Drawing.Size(114, 17);
            chkSQL.TabIndex = 2;
            chkSQL.Text = "SQL Database %1";
            chkSQL.UseVisualStyleBackColor = true;
            // 
            // chkOLAP
            // 
            chkOLAP.AutoSize = true;
            chkOLAP.Checked = true;
            chkOLAP.CheckState = System.Windows.Forms.CheckState.Checked;
            chkOLAP.Enabled = false;
            chkOLAP.Location = new System.Drawing.Point(25, 79);
            chkOLAP.Name = "chkOLAP";
            chkOLAP.Size = new System.Drawing.Size(121, 17);
            chkOLAP.TabIndex = 3;
            chkOLAP.Text = "OLAP Database %1";
            chkOLAP.UseVisualStyleBackColor = true;
            // 
            // chkSSIS
            // 
            chkSSIS.AutoSize = true;
            chkSSIS.Checked = true;
            chkSSIS.CheckState = System.Windows.Forms.CheckState.Checked;
            chkSSIS.Enabled = false;
            chkSSIS.Location = new System.Drawing.Point(25, 103);
            chkSSIS.Name = "chkSSIS";
            chkSSIS.Size = new System.Drawing.Size(96, 17);
            chkSSIS.TabIndex = 4;
            chkSSIS.Text = "SSIS Packages";
            chkSSIS.UseVisualStyleBackColor = true;
            // 
            // chkCreateOnly
            // 
            chkCreateOnly.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            chkCreateOnly.AutoSize = true;
            chkCreateOnly.Location = new System.Drawing.Point(16, 153);
            chkCreateOnly.Name = "chkCreateOnly";
            chkCreateOnly.Size = new System.Drawing.Size(281, 17);
            chkCreateOnly.TabIndex = 5;
            chkCreateOnly.Text = "Create conversion scripts but do not convert the Site";
            chkCreateOnly.UseVisualStyleBackColor = true;
            chkCreateOnly.CheckedChanged += new System.EventHandler(chkCreateOnly_CheckedChanged);
            // 
            // btnConvert
            // 
            btnConvert.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            btnConvert.Location = new System.Drawing.Point(518, 150);
            btnConvert.Name = "btnConvert";
            btnConvert.Size = new System.Drawing.Size(75, 23);
            btnConvert.TabIndex = 6;
            btnConvert.Text = "Convert";
            btnConvert.UseVisualStyleBackColor = true;
            btnConvert.Click += new System.EventHandler(btnConvert_Click);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            btnCancel.Location = new System.Drawing.Point(599, 150);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 7;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // FormSiteConvert
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(686, 553);
            Controls.Add(pnlConvert);
            Controls.Add(lvExecute);
            Controls.Add(ProgressBar);
            Controls.Add(CommandBars);
            Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormSiteConvert";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "BELMEVEL Analytics Site Conversion";
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(FormUpdate_FormClosing);
            Load += new System.EventHandler(FormSiteConvert_Load);
            ((System.ComponentModel.ISupportInitialize)(CommandBars)).EndInit();
            pnlConvert.ResumeLayout(false);
            pnlConvert.PerformLayout();
            ResumeLayout(false);

        }

        /// <summary>
        /// Signature for running the site conversion off the UI thread.
        /// </summary>
        private delegate void AsyncConvertSite();

        /// <summary>
        /// Matches the three list columns: task, status, message.
        /// </summary>
        private delegate void SetProgressText(string Description, string Status, string Message);

        private delegate void UpdateMessageText(int ColumnNo, string Message);
    }
}
