/*
 * A small tool window that turns a test point voltage into a junction temperature. The temperature
 * is recomputed whenever the voltage changes or the unit label is clicked, and each click toggles
 * between Celsius and Fahrenheit.
 */
using System;
using System.Windows.Forms;

namespace Linear.LanraLor
{
    public partial class TemperatureCalcDialog : Form
    {
        private const string celsiusCalc = "T_j = 25°C + (2.02V - V_tspt) / (0.0055 V/°C)";
        private const string fahrenheitCalc = "T_j = 77°F + (2.02V - V_tspt) / (0.003056 V/°F)";

        public TemperatureCalcDialog()
        {
            InitializeComponent();
        }

        void calc()
        {
            double vTemp = 2.02 - (double) voltageNumeric.Value;
            // At 2.02 V the difference is 0, giving 25; at 1.965 V it is 0.055 / 0.0055 = 10 above
            // that, giving 35.
            double jTemp = 25 + vTemp / 0.0055;
            // Index 1 skips the degree sign. Fahrenheit is converted from the Celsius result, so
            // 25 becomes 77.
            if (celsiusFahrenheit.Text[1] == 'F')
                jTemp = 32 + 1.8 * jTemp;
            textBox1.Text = jTemp.ToString("0.#");
        }

        private void celsiusFahrenheit_Click(object sender, EventArgs e)
        {
            if (celsiusFahrenheit.Text[1] == 'C')
            {
                celsiusFahrenheit.Text = "°F";
                calculationLabel.Text = fahrenheitCalc;
                calc();
            }
            else
            {
                celsiusFahrenheit.Text = "°C";
                calculationLabel.Text = celsiusCalc;
                calc();
            }
        }

        private void voltageNumeric_ValueChanged(object sender, EventArgs e)
        {
            calc();
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Dispose();
        }
    }
}
