using System;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;

namespace Linear.Utils {
    /// <summary>
    /// Diese TexyBox-Klasse stellt Funktionen zur Umrechnung einer Frequenz in Modenummer zur Verfügung.
    /// </summary>
    public class FrequencyControl : TextBox {
        const double MHz = 1E6; //Frequenzdarstellung des Editfelds in MHz

        /// <summary>
        /// Set while the control writes Text itself, so that write is not taken as a user entry.
        /// </summary>
        bool isCodeChange;

        bool isCoherent = true;
        int numSamples = 0x400000;                           //Standard ist 4M
        double sampleFrequency = 5e9;                   //Standard ist 5 GHz

        double frequency = 100;                         //100 Hz
        /// <summary>
        /// The requested value is kept apart from the snapped one, so every change of mode or
        /// parameters re-snaps from what was asked and not from the last result.
        /// </summary>
        double desiredFrequency = 100;                  //100 Hz
        double maxFrequency = 5e9 / 2;                     //2,5 GHz
        bool forceOddBin = true;                        //nur ungerade Moden

        /// <summary>Erzeugt das Frequenz-Steuerelement mit den Standardeinstellungen</summary>
        public FrequencyControl() {
            KeyPress += new KeyPressEventHandler(FrequencyControl_KeyPress);
            KeyDown += new KeyEventHandler(FrequencyControl_KeyDown);
            Leave += new EventHandler(FrequencyControl_Leave);
        }

        /// <summary>Die Taste Return schließt die Eingabe ab. Taste Escape verwirft</summary>
        void FrequencyControl_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return) {
                setValue();
            }
            else if (e.KeyCode == Keys.Escape) {
                reset();
            }
        }

        /// <summary>Ereignis wird geworfen, wenn Frequenz-Wert geändert wurde.</summary>
        public event EventHandler ValueChanged;

        /// <summary>Frequenzeingabe schließen.</summary>
        void FrequencyControl_Leave(object sender, EventArgs e) {
            setValue();
        }

        /// <summary>Nur Frequenzzahlen sind zugelässig.</summary>
        void FrequencyControl_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == '.') {
                if (Text.Contains('.')) { //nur ein Punkt ist zugelässig
                    e.Handled = true;
                }
            }
            else if (e.KeyChar == '\t') {
                setValue();
            }
            else if (e.KeyChar == ' ') {
                // Space commits the entry and is swallowed, so it never reaches the text.
                setValue();
                e.Handled = true;
            }
            else {
                if (!"0123456789\b".Contains(e.KeyChar)) {  //Frequenzzahlen 0..9
                    e.Handled = true;
                }
            }
        }

        /// <summary>Wird die Eingabe in der Box abgeschlossen, wird die Frequenz gesetzt.</summary>
        void setValue() {
            if (isCodeChange) {
                return;
            }
            double value;
            // InvariantCulture makes '.' the decimal separator on every locale, matching the key
            // filter, which only lets '.' through.
            if (double.TryParse(Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value)) {
                desiredFrequency = value * MHz;
                if (isCoherent) {
                    setCoherentFreq(desiredFrequency, maxFrequency);
                }
                else {
                    setFrequency(desiredFrequency, maxFrequency);
                }
            }
            else {
                reset();
            }
            // Raised on every commit, even an unchanged or unparsable one, in addition to any
            // event raised inside the set methods.
            if (ValueChanged != null) {
                ValueChanged(this, new EventArgs());        //Ereignis auslösen
            }
        }

        /// <summary>Den letzten, gültigen Wert setzen.</summary>
        void reset() {
            isCodeChange = true;
            // Nine decimals of MHz display a resolution of 1 mHz.
            Text = (frequency / MHz).ToString("0.000000000", CultureInfo.InvariantCulture);           //9 Stellen nach Komma
            isCodeChange = false;
        }

        /// <summary>Die nicht-kohärente Frequenz setzen.</summary>
        void setFrequency(double frequency, double maxFrequency) {
            // The old value is kept so ValueChanged fires only on a real change.
            double prevFrequency = this.frequency;
            this.maxFrequency = maxFrequency;
            if (frequency > maxFrequency) {
                this.frequency = maxFrequency;
            }
            else {
                this.frequency = frequency;
            }
            isCodeChange = true;
            Text = (this.frequency / MHz).ToString("0.000000000", CultureInfo.InvariantCulture);           //9 Stellen nach Komma
            isCodeChange = false;
            if (ValueChanged != null && this.frequency != prevFrequency) {
                ValueChanged(this, new EventArgs());        //Ereignis auslösen
            }
        }

        /// <summary>Die Frequenz auf den nächstliegenden, kohärenten Wert setzen.
        /// Wird auch aufgerufen, wenn sich die Anzahl der Abtastwerte oder die Abtastfreq. geändert haben.</summary>
        void setCoherentFreq(double frequency, double maxFrequency) {
            double prevFrequency = this.frequency;          //alte Frequenz merken
            double binWidth = GetBinWidth(numSamples, sampleFrequency); //die Breite eines Bins

            this.maxFrequency = MakeCoherent(numSamples, sampleFrequency, maxFrequency, forceOddBin);
            // Stepping down by two bins keeps an odd bin odd. With the defaults the maximum 2.5e9
            // Hz is bin 2097152, which becomes 2097153 (about 2500001192 Hz) and steps back to
            // 2097151 (about 2499998808 Hz).
            while(this.maxFrequency > maxFrequency) {
                this.maxFrequency -= 2 * binWidth;
            }
            this.frequency = MakeCoherent(numSamples, sampleFrequency, Math.Min(frequency, maxFrequency), forceOddBin);
            // A snapped frequency may round above the snapped maximum, so it is clamped to that
            // maximum, which is itself a coherent bin.
            if (this.frequency > this.maxFrequency) {
                this.frequency = this.maxFrequency;
            }
            isCodeChange = true;
            Text = (this.frequency / MHz).ToString("0.000000000", CultureInfo.InvariantCulture);           //9 Stellen nach Komma
            isCodeChange = false;
            if (ValueChanged != null && this.frequency != prevFrequency) {
                ValueChanged(this, new EventArgs());        //Ereignis auslösen
            }
        }

        #region Eigenschaften

        /// <summary>Schaltet zwischen kohärent/nicht-kohärent.</summary>
        public bool IsCoherent {
            get { return isCoherent; }
            set { if(isCoherent != value) {
                isCoherent = value;
                if (isCoherent) {
                    setCoherentFreq(desiredFrequency, maxFrequency);
                }
                else {
                    setFrequency(desiredFrequency, maxFrequency);
                }
            } }
        }

        /// <summary>Anzahl der Abtastwerte (Standard 4M = 0x400000)</summary>
        public int NumSamples {
            get { return numSamples; }
            set { if(numSamples != value) {
                numSamples = value;
                if (isCoherent) {
                    setCoherentFreq(desiredFrequency, maxFrequency);
                }
            } }
        }

        /// <summary>Die Abtastfrequenz (Standard 5 GHz)</summary>
        public double SampleFrequency {
            get { return sampleFrequency; }
            set { if(sampleFrequency != value) {
                sampleFrequency = value;
                if (isCoherent) {
                    // A new sample rate also caps the maximum at its Nyquist limit, half the
                    // sample rate.
                    setCoherentFreq(desiredFrequency, Math.Min(sampleFrequency / 2, maxFrequency));
                }
            } }
        }

        /// <summary>Die gewünschte Frequenz, wobei eine nicht-kohärente Frequenz trotzdem setzbar ist.</summary>
        public double DesiredFrequency {
            get { return desiredFrequency; }
            set { if(desiredFrequency != value) {
                desiredFrequency = value;
                if (isCoherent) {
                    setCoherentFreq(desiredFrequency, maxFrequency);
                }
                else {
                    setFrequency(desiredFrequency, maxFrequency);
                }
            } }
        }

        /// <summary>Der Frequenzwert.</summary>
        public double Value {
            get { return frequency; }
        }

        /// <summary>Die höchste, einstellbare Frequenz.</summary>
        public double MaxFrequency {
            get { return maxFrequency; }
            set { if(maxFrequency != value) {
                // The value is not stored here. The set methods store it, and in coherent mode it
                // is snapped to a bin at or below value, so the stored maximum can differ from
                // what was set.
                if (isCoherent) {
                    setCoherentFreq(desiredFrequency, value);
                }
                else {
                    setFrequency(desiredFrequency, value);
                }
            } }
        }

        /// <summary>Auf ungerade Bins (bei chirp-around LIA Ausgangssignal) beschränken oder nicht.</summary>
        public bool ForceOddBin {
            get { return forceOddBin; }
            set { if(forceOddBin != value) {
                forceOddBin = value;
                if (isCoherent) {
                    setCoherentFreq(desiredFrequency, maxFrequency);
                }
            }}
        }
        #endregion

        #region Funktionen und Methoden

        /// <summary>
        /// Errechnet den Abstand zwischen 2 benachbarten Bin-Indizes in Hz.
        /// </summary>
        /// <returns>Bin-Breite in Hz</returns>
        public static double GetBinWidth(int numSamples, double sampleFreq) {
            // numSamples must be nonzero. With the defaults, 5e9 / 4194304 gives about 1192.09 Hz.
            return sampleFreq / numSamples;
        }

        /// <summary>
        /// Macht aus einer gegeben Frequenz eine kohärente.
        /// </summary>
        /// <param name="freq">gegebene Frequenz</param>
        /// <returns>kohärente Frequenz</returns>
        public static double MakeCoherent(int numSamples, double sampleFreq, double freq, bool oddBin = true) {
            double binWidth = GetBinWidth(numSamples, sampleFreq);
            // The bin number must fit in an int, so freq / binWidth has to stay within int range.
            int binNo = (int)Math.Round(freq / binWidth, MidpointRounding.AwayFromZero);//berechne die Bin-Nummer aus der vorgeg. Freq.
            if (oddBin) {
                // An even bin is raised by one, so the result can lie a full bin above the rounded
                // one. For example, 100 Hz rounds to bin 0 and becomes bin 1, about 1192.09 Hz.
                binNo |= 1;
            }
            return binNo * binWidth;
        }
        #endregion
    }
}
