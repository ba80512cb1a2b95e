using System.Linq;
using System.Windows.Forms;
using DirectUI.Controls;
using MMtools;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The quick-start window, clicked through from the intro to the close.
    /// </summary>
    public class QuickStartTests
    {
        private static void Click(Control control, int x, int y)
        {
            TestHelper.Mouse(control, "OnMouseDown", x, y);
            TestHelper.Mouse(control, "OnMouseUp", x, y);
        }

        [Fact]
        public void QuickStartGoesFromTheIntroThroughThePagesToTheClose()
        {
            FmQuickStart form = new FmQuickStart();
            form.Show();
            QuickStartTabControl control = form.Controls.OfType<QuickStartTabControl>().Single();
            DUITabControl tabs = (DUITabControl)TestHelper.Field(control, "dUITabControl");
            DUIButton button = (DUIButton)TestHelper.Field(control, "dUIButton");
            // The intro button sits at y 500; the page buttons at y 440 under the 65-pixel title
            // band and the 30-pixel tab strip.
            Click(control, 400, 520);
            Assert.False(button.Visible);
            Assert.Equal(0, tabs.SelectedIndex);
            for (int i = 0; i < 4; i++)
            {
                Click(control, 717, 553);
            }
            Assert.Equal(4, tabs.SelectedIndex);
            Click(control, 82, 553);
            Assert.Equal(3, tabs.SelectedIndex);
            Click(control, 717, 553);
            Click(control, 717, 553);
            Assert.True(button.Visible);
            Assert.Equal("开始使用", button.Text);
            Click(control, 400, 520);
            Assert.True(form.IsDisposed);
        }
    }
}
