using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace MesWork.PLC
{
    public class VersionsInformation : Form
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VersionsInformation()
        {
            this.InitializeComponent();
            this.lbModel.Text = "lbModel";
            this.lbVersion.Text = ModelBasic.WriteVersion.ProgramVersion;
            this.lbBuild.Text = "lbBuild";
            this.lbDate.Text = "lbDate";
            this.lbLink.Text = "lbLink";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void lbHomePage_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.vendor.example/");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VersionsInformation));
            this.lbDate = new Label();
            this.lbHomePage = new Label();
            this.pbLogo = new PictureBox();
            this.lbBuild = new Label();
            this.lbVersion = new Label();
            this.lbModel = new Label();
            this.btnClose = new Button();
            this.gbLine = new GroupBox();
            this.lbLink = new Label();
            ((ISupportInitialize)(this.pbLogo)).BeginInit();
            this.SuspendLayout();
            this.lbDate.AutoSize = true;
            this.lbDate.Location = new Point(79, 179);
            this.lbDate.Name = "lbDate";
            this.lbDate.Size = new Size(53, 12);
            this.lbDate.TabIndex = 1686;
            this.lbDate.Text = "lbVersion";
            this.lbHomePage.AutoSize = true;
            this.lbHomePage.Location = new Point(12, 240);
            this.lbHomePage.Name = "lbHomePage";
            this.lbHomePage.Size = new System.Drawing.Size(53, 12);
            this.lbHomePage.TabIndex = 1685;
            this.lbHomePage.Text = "www.vendor.example";
            this.lbHomePage.Click += new System.EventHandler(this.lbHomePage_Click);
            this.pbLogo.Image = (Image)resources.GetObject("ruxJwAqQD.Image");
            this.pbLogo.InitialImage = (Image)resources.GetObject("ruxJwAqQD.InitialImage");
            this.pbLogo.Location = new Point(28, 11);
            this.pbLogo.Margin = new System.Windows.Forms.Padding(2);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new Size(154, 50);
            this.pbLogo.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pbLogo.TabIndex = 1684;
            this.pbLogo.TabStop = false;
            this.lbBuild.AutoSize = true;
            this.lbBuild.Location = new Point(78, 153);
            this.lbBuild.Name = "lbBuild";
            this.lbBuild.Size = new System.Drawing.Size(53, 12);
            this.lbBuild.TabIndex = 1681;
            this.lbBuild.Text = "lbVersion";
            this.lbVersion.AutoSize = true;
            this.lbVersion.Location = new Point(78, 127);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(53, 12);
            this.lbVersion.TabIndex = 1682;
            this.lbVersion.Text = "lbVersion";
            this.lbModel.AutoSize = true;
            this.lbModel.Location = new Point(79, 102);
            this.lbModel.Name = "lbModel";
            this.lbModel.Size = new System.Drawing.Size(53, 12);
            this.lbModel.TabIndex = 1683;
            this.lbModel.Text = "lbVersion";
            this.btnClose.Location = new Point(378, 227);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1678;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.gbLine.Location = new Point(13, 85);
            this.gbLine.Name = "gbLine";
            this.gbLine.Size = new System.Drawing.Size(440, 1);
            this.gbLine.TabIndex = 1677;
            this.gbLine.TabStop = false;
            this.lbLink.AutoSize = true;
            this.lbLink.Location = new Point(80, 201);
            this.lbLink.Name = "lbLink";
            this.lbLink.Size = new System.Drawing.Size(53, 12);
            this.lbLink.TabIndex = 1687;
            this.lbLink.Text = "lbLink";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(468, 264);
            base.Controls.Add(this.lbLink);
            base.Controls.Add(this.lbDate);
            base.Controls.Add(this.lbHomePage);
            base.Controls.Add(this.pbLogo);
            base.Controls.Add(this.lbBuild);
            base.Controls.Add(this.lbVersion);
            base.Controls.Add(this.lbModel);
            base.Controls.Add(this.btnClose);
            base.Controls.Add(this.gbLine);
            base.Icon = (Icon)resources.GetObject("$this.Icon");
            base.MaximumSize = new Size(484, 303);
            base.MinimumSize = new Size(484, 303);
            base.Name = "VersionsInformation";
            this.Text = "lbVersion";
            ((ISupportInitialize)(this.pbLogo)).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private IContainer components = null;
        private Label lbDate;
        private Label lbHomePage;
        private PictureBox pbLogo;
        private Label lbBuild;
        private Label lbVersion;
        private Label lbModel;
        private Button btnClose;
        private GroupBox gbLine;
        private Label lbLink;
    }
}
