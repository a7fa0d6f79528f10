/*
 * Shows a window that fills with a list box bound to the version entries returned by WriteVersion.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ModelBasic;

namespace DalmeVex {
  public class VersionDescription : Form {
    private IContainer components;

    private ListBox listBoxVersion;

    public VersionDescription() {
      components = null;
      InitializeComponent();
      // The binding runs after InitializeComponent, because the list box does not exist before
      // that call.
      listBoxVersion.DataSource = WriteVersion.GetVersion();
    }

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      listBoxVersion = new ListBox();
      SuspendLayout();
      listBoxVersion.Dock = DockStyle.Fill;
      listBoxVersion.FormattingEnabled = true;
      listBoxVersion.ItemHeight = 12;
      listBoxVersion.Location = new Point(0, 0);
      listBoxVersion.Name = StringResources.StringTable.jP07YDf6yv(10028);
      listBoxVersion.Size = new Size(1086, 569);
      listBoxVersion.TabIndex = 0;
      AutoScaleDimensions = new SizeF(6f, 12f);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(1086, 569);
      Controls.Add(listBoxVersion);
      Name = StringResources.StringTable.jP07YDf6yv(10084);
      Text = StringResources.StringTable.jP07YDf6yv(10124);
      ResumeLayout(false);
    }
  }
}
