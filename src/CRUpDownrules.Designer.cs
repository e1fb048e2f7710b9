namespace SysClearAddWhitebox
{
    partial class CRUpDownrules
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CRUpDownrules));
            this.label_UpInfo = new System.Windows.Forms.Label();
            this.progressBar_CR = new System.Windows.Forms.ProgressBar();
            this.button_Cancol = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label_UpInfo
            // 
            this.label_UpInfo.AutoSize = true;
            this.label_UpInfo.Location = new System.Drawing.Point(15, 9);
            this.label_UpInfo.Name = "label_UpInfo";
            this.label_UpInfo.Size = new System.Drawing.Size(11, 12);
            this.label_UpInfo.TabIndex = 7;
            this.label_UpInfo.Text = " ";
            // 
            // progressBar_CR
            // 
            this.progressBar_CR.Location = new System.Drawing.Point(17, 33);
            this.progressBar_CR.Name = "progressBar_CR";
            this.progressBar_CR.Size = new System.Drawing.Size(220, 23);
            this.progressBar_CR.TabIndex = 6;
            // 
            // button_Cancol
            // 
            this.button_Cancol.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancol.Location = new System.Drawing.Point(249, 33);
            this.button_Cancol.Name = "button_Cancol";
            this.button_Cancol.Size = new System.Drawing.Size(75, 23);
            this.button_Cancol.TabIndex = 5;
            this.button_Cancol.Text = "关闭";
            this.button_Cancol.UseVisualStyleBackColor = true;
            this.button_Cancol.Click += new System.EventHandler(this.button_Cancol_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 5000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // CRUpDownrules
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(336, 80);
            this.Controls.Add(this.label_UpInfo);
            this.Controls.Add(this.progressBar_CR);
            this.Controls.Add(this.button_Cancol);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CRUpDownrules";
            this.Text = "升级规则库...";
            this.Load += new System.EventHandler(this.CRUpDownrules_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label_UpInfo;
        private System.Windows.Forms.ProgressBar progressBar_CR;
        private System.Windows.Forms.Button button_Cancol;
        private System.Windows.Forms.Timer timer1;
    }
}
