/*
 * Turns a non-selectable Button into an auto-repeat button. Pressing the mouse starts a timer, and
 * each tick raises Click and shortens the delay. Releasing the mouse stops the timer and restores
 * the starting delay.
 */
using System;
using System.Windows.Forms;

namespace Linear {

    /// <summary>
    /// Define a Button control that repeats clicks while mouse is pressed down.
    /// </summary>
    public class UpdownButton : Button {

        private const int StartInterval = 400;
        private Timer timer = new Timer();

        public UpdownButton() : base() {
            SetStyle(ControlStyles.Selectable, false);
            MouseDown += new MouseEventHandler(UpdownButton_MouseDown);
            MouseUp += new MouseEventHandler(UpdownButton_MouseUp);
            timer.Tick += timer_Tick;
            timer.Interval = StartInterval;
        }

        void timer_Tick(object sender, EventArgs e) {
            // Each tick cuts the delay by 70 ms: after the first 400 ms tick it is 330, then 260,
            // 190, 120 and 50, then it is clamped to 1 ms.
            timer.Interval = Math.Max(1, timer.Interval - 70);
            OnClick(e);
        }

        void UpdownButton_MouseUp(object sender, MouseEventArgs e) {
            timer.Enabled = false;
            timer.Interval = StartInterval;
        }

        void UpdownButton_MouseDown(object sender, MouseEventArgs e) {
            timer.Enabled = true;
        }
    }
}
