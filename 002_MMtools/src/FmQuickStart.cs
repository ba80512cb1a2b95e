using System.Drawing;
using System.Windows.Forms;

namespace MMtools {
    /// <summary>
    /// 快速入门窗体
    /// </summary>
    public class FmQuickStart : Form {
        public FmQuickStart() {
            Text = "快速入门";
            ClientSize = new Size(800, 600);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new QuickStartTabControl() { Dock = DockStyle.Fill });
        }
    }
}
