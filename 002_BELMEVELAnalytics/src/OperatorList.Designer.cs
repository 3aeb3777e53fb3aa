namespace BELMEVEL.Analytics
{
    partial class OperatorList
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OperatorList));
            this.CommandBars = new AxXtremeCommandBars.AxCommandBars();
            this.repOperators = new AxXtremeReportControl.AxReportControl();
            ((System.ComponentModel.ISupportInitialize)(this.CommandBars)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repOperators)).BeginInit();
            this.SuspendLayout();
            // 
            // CommandBars
            // 
            this.CommandBars.Enabled = true;
            this.CommandBars.Location = new System.Drawing.Point(232, 34);
            this.CommandBars.Name = "CommandBars";
            this.CommandBars.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("CommandBars.OcxState")));
            this.CommandBars.Size = new System.Drawing.Size(24, 24);
            this.CommandBars.TabIndex = 0;
            this.CommandBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.CommandBars_Execute);
            // 
            // repOperators
            // 
            this.repOperators.Dock = System.Windows.Forms.DockStyle.Fill;
            this.repOperators.Location = new System.Drawing.Point(0, 0);
            this.repOperators.Name = "repOperators";
            this.repOperators.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("repOperators.OcxState")));
            this.repOperators.Size = new System.Drawing.Size(490, 138);
            this.repOperators.TabIndex = 1;
            this.repOperators.ColumnClick += new AxXtremeReportControl._DReportControlEvents_ColumnClickEventHandler(this.repOperators_ColumnClick);
            this.repOperators.KeyDownEvent += new AxXtremeReportControl._DReportControlEvents_KeyDownEventHandler(this.repOperators_KeyDownEvent);
            this.repOperators.ItemCheck += new AxXtremeReportControl._DReportControlEvents_ItemCheckEventHandler(this.repOperators_ItemCheck);
            this.repOperators.MouseUpEvent += new AxXtremeReportControl._DReportControlEvents_MouseUpEventHandler(this.repOperators_MouseUpEvent);
            // 
            // OperatorList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.repOperators);
            this.Controls.Add(this.CommandBars);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "OperatorList";
            this.Size = new System.Drawing.Size(490, 138);
            ((System.ComponentModel.ISupportInitialize)(this.CommandBars)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repOperators)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private AxXtremeCommandBars.AxCommandBars CommandBars;
        private AxXtremeReportControl.AxReportControl repOperators;
    }
}
