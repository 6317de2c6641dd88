/*
 * Holds an integer Value within Minimum..Maximum and changes it from four repeating arrow buttons.
 * The up and down buttons step by the increment; the fast buttons, or a held Shift key, step by
 * ten. Each change of the stored value goes out through OnValueChanged as ValueChanged.
 * ExtendedRange lets assignments to Value land one step outside the range. Button clicks set
 * forceValid around their step, so the buttons themselves stay inside it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WpfKeyboard = System.Windows.Input.Keyboard;
using WpfKey = System.Windows.Input.Key;

namespace Linear {

    /// <summary>
    /// Define a control with two buttons for incrementing and
    /// decrementing an integer value.
    /// </summary>
    [System.ComponentModel.DefaultEvent("ValueChanged")]
    public partial class UpdownControl : UserControl {

        public delegate void ValueChangedEventHandler(object sender, EventArgs e);

        public event ValueChangedEventHandler ValueChanged;

        private int min;
        private int max = 100;
        private int value;
        /// <summary>
        /// Step applied by the buttons: 1, or -1 when InvertButtons is set, so the up and down
        /// buttons swap direction.
        /// </summary>
        private int increment = 1;
        private bool extendedRange;
        private bool invertButtons;

        /// <summary>
        /// Whether a value assigned to Value can go one step
        /// out of min/max range.
        /// Setting back to false forces immediate constraining.
        /// </summary>
        public bool ExtendedRange {
            get { return extendedRange; }
            set {
                // Turning the flag off pulls a value that sat one step outside back to the nearest
                // bound and raises ValueChanged. Turning it on changes nothing at once.
                if (extendedRange != value) {
                    extendedRange = value;
                    if (!extendedRange) {
                        if (this.value > max) {
                            this.value = max;
                            OnValueChanged();
                            return;
                        } 
                        if (Value < min) {
                            this.value = min;
                            OnValueChanged();
                            return;
                        }
                    }
                }
            }
        }

        // If true, Value is kept within min/max range
        // even when ExtendedRange is set
        private bool forceValid = false;

        [System.ComponentModel.Browsable(true)]
        public bool ShowFastButtons {
            // State is read from fastUpButton alone; the setter keeps both fast buttons in step.
            get { return fastUpButton.Visible; }
            set {
                fastUpButton.Visible = value;
                fastDownButton.Visible = value;
            }
        }

        /// <summary>
        /// Return if value is out of min/max range.
        /// </summary>
        public bool OutOfRange {
            // With ExtendedRange on and range 0..100, Value = -5 stores -1, so this returns true.
            get { return (value > max || value < min); }
        }

        public bool InvertButtons {
            get { return invertButtons; }
            set {
                if (invertButtons != value) {
                    invertButtons = value;
                    if (invertButtons) {
                        increment = -1;
                    } else {
                        increment = 1;
                    }
                }
            }
        }

        public int Minimum {
            get { return min; }
            set {
                // Raising the minimum above the maximum drags the maximum up with it: 0..100 with
                // Minimum = 150 gives 150..150. A value below the new minimum is moved onto it.
                if (min != value) {
                    min = value;
                    max = Math.Max(max, min);
                    if (this.value < min) {
                        this.value = value;
                        OnValueChanged();
                    }
                }
            }
        }

        public int Maximum {
            get { return max; }
            set {
                // Lowering the maximum below the minimum pulls the minimum down: 0..100 with
                // Maximum = -5 gives -5..-5, and a value of 0 becomes -5.
                if (max != value) {
                    max = value;
                    min = Math.Min(max, min);
                    if (this.value > max) {
                        this.value = value;
                        OnValueChanged();
                    }
                }
            }
        }

        public int Value {
            get { return value; }
            set {
                // With ExtendedRange and no button step in progress, the clamp widens by one on
                // each side. For range 0..100, assigning 250 stores 101 here and 100 otherwise.
                if (extendedRange && !forceValid) {
                    value = Math.Max(min - 1, Math.Min(max + 1, value));
                } else {
                    value = Math.Max(min, Math.Min(max, value));
                }
                // Only a real change raises the event, so assigning the current value, or one
                // clamped back to it, is silent.
                if (this.value != value) {
                    this.value = value;
                    OnValueChanged();
                }
            }
        }

        public UpdownControl() : base() {
            InitializeComponent();
        }

        protected virtual void OnValueChanged() {
            if (ValueChanged != null) {
                ValueChanged(this, new EventArgs());
            }
        }

        private void upButton_Click(object sender, EventArgs e) {
            // Step by ten with the fast button or while Shift key is pressed
            forceValid = true;
            // Shift is read through the WPF Keyboard at each click, including the repeated clicks
            // raised by the button's timer.
            if (sender == fastUpButton ||
                WpfKeyboard.IsKeyDown(WpfKey.LeftShift) || WpfKeyboard.IsKeyDown(WpfKey.RightShift)) {
                // With InvertButtons the increment is -1, so the up buttons lower the value.
                Value += 10 * increment;
            } else {
                Value += increment;
            }
            forceValid = false;
        }

        private void downButton_Click(object sender, EventArgs e) {
            // Step by ten with the fast button or while Shift key is pressed
            forceValid = true;
            if (sender == fastDownButton || 
                WpfKeyboard.IsKeyDown(WpfKey.LeftShift) || WpfKeyboard.IsKeyDown(WpfKey.RightShift)) {
                Value -= 10 * increment;
            } else {
                Value -= increment;
            }
            forceValid = false;
        }

        /// <summary>
        /// Hover highlight; MouseLeave then sets ActiveBorder rather than the ControlDarkDark
        /// border given by the designer.
        /// </summary>
        private void button_MouseEnter(object sender, EventArgs e) {
            Button b = sender as Button;
            if (b != null) {
                b.FlatAppearance.BorderColor = SystemColors.ActiveCaption;
            }
        }

        private void button_MouseLeave(object sender, EventArgs e) {
            Button b = sender as Button;
            if (b != null) {
                b.FlatAppearance.BorderColor = SystemColors.ActiveBorder;
            }
        }
    }
}
