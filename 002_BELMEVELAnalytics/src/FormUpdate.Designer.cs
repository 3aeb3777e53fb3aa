namespace BELMEVEL.Analytics
{
    partial class FormUpdate
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormUpdate));
            this.CommandBars = new AxXtremeCommandBars.AxCommandBars();
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.lvExecute = new System.Windows.Forms.ListView();
            this.chExecuteTask = new System.Windows.Forms.ColumnHeader();
            this.chExecuteStatus = new System.Windows.Forms.ColumnHeader();
            this.chExecuteMessage = new System.Windows.Forms.ColumnHeader();
            this.axTaskDialog1 = new AxXtremeSuiteControls.AxTaskDialog();
            ((System.ComponentModel.ISupportInitialize)(this.CommandBars)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axTaskDialog1)).BeginInit();
            this.SuspendLayout();
            // 
            // CommandBars
            // 
            this.CommandBars.Enabled = true;
            this.CommandBars.Location = new System.Drawing.Point(88, 455);
            this.CommandBars.Name = "CommandBars";
            this.CommandBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("CommandBars.OcxState")));
            this.CommandBars.Size = new System.Drawing.Size(24, 24);
            this.CommandBars.TabIndex = 35;
            this.CommandBars.GetClientBordersWidth += new AxXtremeCommandBars._DCommandBarsEvents_GetClientBordersWidthEventHandler(this.CommandBars_GetClientBordersWidth);
            // 
            // ProgressBar
            // 
            this.ProgressBar.Location = new System.Drawing.Point(178, 455);
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.Size = new System.Drawing.Size(130, 16);
            this.ProgressBar.TabIndex = 36;
            // 
            // lvExecute
            // 
            this.lvExecute.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chExecuteTask,
            this.chExecuteStatus,
            this.chExecuteMessage});
            this.lvExecute.FullRowSelect = true;
            this.lvExecute.Location = new System.Drawing.Point(60, 9);
            this.lvExecute.Margin = new System.Windows.Forms.Padding(0);
            this.lvExecute.Name = "lvExecute";
            this.lvExecute.Size = new System.Drawing.Size(532, 384);
            this.lvExecute.TabIndex = 37;
            this.lvExecute.UseCompatibleStateImageBehavior = false;
            this.lvExecute.View = System.Windows.Forms.View.Details;
            // 
            // chExecuteTask
            // 
            this.chExecuteTask.Text = "Task";
            this.chExecuteTask.Width = 448;
            // 
            // chExecuteStatus
            // 
            this.chExecuteStatus.Text = "Status";
            this.chExecuteStatus.Width = 80;
            // 
            // chExecuteMessage
            // 
            this.chExecuteMessage.Text = "Message";
            this.chExecuteMessage.Width = 300;
            // 
            // axTaskDialog1
            // 
            this.axTaskDialog1.Enabled = true;
            this.axTaskDialog1.Location = new System.Drawing.Point(405, 485);
            this.axTaskDialog1.Name = "axTaskDialog1";
            this.axTaskDialog1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axTaskDialog1.OcxState")));
            this.axTaskDialog1.Size = new System.Drawing.Size(16, 16);
            this.axTaskDialog1.TabIndex = 38;
            // 
            // FormUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(686, 553);
            this.Controls.Add(this.axTaskDialog1);
            this.Controls.Add(this.lvExecute);
            this.Controls.Add(this.ProgressBar);
            this.Controls.Add(this.CommandBars);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormUpdate";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "BELMEVEL Analytics Master Database Update";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormUpdate_FormClosing);
            this.Load += new System.EventHandler(this.FormUpdate_Load);
            ((System.ComponentModel.ISupportInitialize)(this.CommandBars)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axTaskDialog1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private AxXtremeCommandBars.AxCommandBars CommandBars;
        private System.Windows.Forms.ProgressBar ProgressBar;
        private System.Windows.Forms.ListView lvExecute;
        private System.Windows.Forms.ColumnHeader chExecuteTask;
        private System.Windows.Forms.ColumnHeader chExecuteStatus;
        private System.Windows.Forms.ColumnHeader chExecuteMessage;
        private AxXtremeSuiteControls.AxTaskDialog axTaskDialog1;
    }
}
