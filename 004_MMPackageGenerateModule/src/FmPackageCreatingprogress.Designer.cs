namespace MMPackageGenerateModule
{
    partial class FmPackageCreatingprogress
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
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(415, 90);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FmPackageCreatingprogress";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "压缩包生成进度";
            this.ResumeLayout(false);
        }
    }
}
