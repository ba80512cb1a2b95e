/*
 * Scene-menu thumbnail that normally draws a 1-pixel white border and, while the mouse is over it,
 * a 5-pixel yellow one. It repaints on every enter and leave.
 */
using System;
using DirectUI.Controls;
using GlobalPublic;
using System.Drawing;
using DirectUI.Common;
using System.Windows.Forms;

namespace MMSimulatorModule
{
    public class MenuSence : DirectUI.Controls.DUIPictureBox
    {
        public MenuSence()
        {
            Border.BorderWidth = 1;
            Border.BorderColor = Color.White;
        }


        public override DirectUI.Common.Border Border
        {
            get
            {
                if (isMouseEnter)
                {
                    // While hovered, a new Border is built on each read, so the base Border set in
                    // the constructor is untouched and returns on leave.
                    return new Border() { BorderColor = Color.Yellow, BorderWidth = 5 };
                }
                return base.Border;
            }
        }

        bool isMouseEnter = false;
        public override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            isMouseEnter = true;
            this.Invalidate();
        }
        public override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            isMouseEnter = false;
            this.Invalidate();
        }
    }
}
