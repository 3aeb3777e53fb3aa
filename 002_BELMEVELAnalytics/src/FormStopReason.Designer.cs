namespace BELMEVEL.Analytics
{
    partial class FormStopReason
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormStopReason));
            this.lblReason = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.txtReason = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblReason
            // 
            this.lblReason.AutoSize = true;
            this.lblReason.Location = new System.Drawing.Point(12, 31);
            this.lblReason.Name = "lblReason";
            this.lblReason.Size = new System.Drawing.Size(161, 13);
            this.lblReason.TabIndex = 0;
            this.lblReason.Text = "Reason for stopping the server:";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(464, 56);
            this.btnOK.Margin = new System.Windows.Forms.Padding(5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtReason
            // 
            this.txtReason.Location = new System.Drawing.Point(199, 28);
            this.txtReason.Name = "txtReason";
            this.txtReason.Size = new System.Drawing.Size(340, 21);
            this.txtReason.TabIndex = 0;
            this.txtReason.Text = "Administrator shutdown";
            // 
            // FormStopReason
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(551, 94);
            this.Controls.Add(this.txtReason);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblReason);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormStopReason";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Stop BELMEVEL Analytics Server";
            this.Load += new System.EventHandler(this.FormStopReason_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormStopReason_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormStopReason_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblReason;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox txtReason;
    }
}
