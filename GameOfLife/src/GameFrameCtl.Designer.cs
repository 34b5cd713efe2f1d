namespace GameOfLife
{
    partial class GameFrameCtl
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Timer timer1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // GameFrameCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Name = "GameFrameCtl";
            this.Size = new System.Drawing.Size(800, 800);
            this.Load += new System.EventHandler(this.GameFrameCtl_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.GameFrameCtl_Paint);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
