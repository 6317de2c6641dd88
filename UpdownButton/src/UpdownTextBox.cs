/*
 * Pairs a read-only TextBox with an UpdownControl and shows the control's value as text made by a
 * replaceable callback. Minimum, Maximum and Value pass straight through to the inner control.
 * When its value changes, the text is rebuilt and this control's own ValueChanged is raised.
 */
using System;
using System.Windows;

namespace Linear {
    [System.ComponentModel.DefaultEvent("ValueChanged")]
    public partial class UpdownTextBox : System.Windows.Forms.UserControl {

        public delegate void ValueChangedEventHandler(object sender, System.EventArgs e);

        public event ValueChangedEventHandler ValueChanged;

        public delegate string UpdateDelegate(int value);
        
        /// <summary>
        /// The default shows the plain number. A callback may return null, which setText shows as
        /// an empty box.
        /// </summary>
        private UpdateDelegate updateCallback = (int n) => n.ToString();

        public UpdateDelegate UpdateCallback {
            // Assigning a callback reformats the current value at once, without raising
            // ValueChanged.
            set {
                updateCallback = value;
                setText();
            }
        }

        public int Minimum {
            get { return updownControl1.Minimum; }
            set {
                updownControl1.Minimum = value;
            }
        }

        public int Maximum {
            get { return updownControl1.Maximum; }
            set {
                updownControl1.Maximum = value;
            }
        }

        public int Value {
            get { return updownControl1.Value; }
            set {
                updownControl1.Value = value;
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        [System.ComponentModel.Bindable(true)]
        public override string Text {
            get { return textBox.Text; }
            set {
                textBox.Text = value;
            }
        }

        public UpdownTextBox() {
            InitializeComponent();
            
            // Widens the designer's 0..10 range to 0..100. Value stays 0, so no ValueChanged
            // fires, and the explicit setText below is what fills the box.
            updownControl1.Maximum = 100;
            updownControl1.Minimum = 0;
            updownControl1.Value = 0;

            setText();
        }

        private void update() {
            // The text is updated before the event, so handlers reading Text see the new value.
            setText();
            OnValueChanged();
        }

        private void setText() {
            string s = updateCallback(updownControl1.Value);
            if (s == null) {
                textBox.Text = "";
            } else {
                textBox.Text = s;
            }
        }

        protected virtual void OnValueChanged() {
            if (ValueChanged != null) {
                ValueChanged(this, new EventArgs());
            }
        }

        private void updownControl1_ValueChanged(object sender, EventArgs e) {
            update();
        }
    }
}
