namespace BELMEVEL.Analytics
{
    public partial class FormBookPassword
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox txtBookPassword;
        private System.Windows.Forms.Label lblBookPassword;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBookPassword));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.txtBookPassword = new System.Windows.Forms.TextBox();
            this.lblBookPassword = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(278, 42);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(278, 13);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtBookPassword
            // 
            this.txtBookPassword.Location = new System.Drawing.Point(132, 15);
            this.txtBookPassword.Name = "txtBookPassword";
            this.txtBookPassword.PasswordChar = '*';
            this.txtBookPassword.Size = new System.Drawing.Size(140, 21);
            this.txtBookPassword.TabIndex = 5;
            this.txtBookPassword.UseSystemPasswordChar = true;
            this.txtBookPassword.TextChanged += new System.EventHandler(this.txtBookPassword_TextChanged);
            this.txtBookPassword.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtBookPassword_PreviewKeyDown);
            // 
            // lblBookPassword
            // 
            this.lblBookPassword.AutoSize = true;
            this.lblBookPassword.Location = new System.Drawing.Point(21, 18);
            this.lblBookPassword.Name = "lblBookPassword";
            this.lblBookPassword.Size = new System.Drawing.Size(83, 13);
            this.lblBookPassword.TabIndex = 4;
            this.lblBookPassword.Text = "Book password:";
            // 
            // FormBookPassword
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(375, 78);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtBookPassword);
            this.Controls.Add(this.lblBookPassword);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormBookPassword";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Enter password to open Book";
            this.Load += new System.EventHandler(this.FormBookPassword_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
