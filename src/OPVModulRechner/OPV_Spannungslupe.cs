using System;


// Berechnung der Spannungslupe: nichtinvertierender Verstärker mit Offset über R3 nach UV
// UA = ue * (1 + R2/R1 + R2/R3) - UV * R2/R3

namespace WpfApplication1
{
    /// <summary>
    /// Designs an amplifier that maps the input range onto the output range. Resistors are E24 or
    /// E2448 values in kOhm.
    /// </summary>
    public class OPV_Spannungslupe
    {
        const double fg = 1000; // Grenzfrequenz der Tiefpässe in Hz

        // Eingaben (vom Fenster gebunden)
        public double IEMin { get; set; }
        public double IEMax { get; set; }
        public double UEMin { get; set; }
        public double UEMax { get; set; }
        public double UAMin { get; set; }
        public double UAMax { get; set; }
        public double UV { get; set; }
        public double TDrift { get; set; }
        public double BetaSoll { get; set; }
        public bool BetaVorgeben { get; set; }
        public bool SpannungenMessen { get; set; }

        public bool Strommessung
        {
            get { return !SpannungenMessen; }
        }

        // Ergebnisse: Widerstände in kOhm (Shunt rspt2 in Ohm), double.MaxValue = offen, 0 = Brücke
        public double alfa, beta;
        public double r1e, r2e, r3e;
        public double rspt1, rspt2;
        public double C1_C2, C_F3;
        public double UAminIst, UAmaxIst;

        public void calc()
        {
            // Equal minimum and maximum give B = 0/0 or ±∞. All-zero inputs end in NaN, not an
            // exception.
            double xMin = Strommessung ? IEMin : UEMin;
            double xMax = Strommessung ? IEMax : UEMax;

            // Verstärkung und Offset des ganzen Moduls: UA = B * X - A
            double B = (UAMax - UAMin) / (xMax - xMin);
            // Example: 10…15 V to 0…5 V gives B = 1 and A = 10.
            double A = B * xMin - UAMin;

            // Only a positive offset can come through R3 from UV. Otherwise q = 0 and R3 stays
            // open.
            double q = A / UV > 0 ? A / UV : 0; // R2/R3
            // 1 + q is the least gain that keeps R2/R1 ≥ 0, with R1 open at exactly that value.
            double g0 = BetaVorgeben ? BetaSoll : 1 + q;

            if (Strommessung)
            {
                rspt1 = 0;
                // Rounding the shunt down keeps beta = B/k at or above g0. Example: 2.5 Ohm gives
                // 2.4 Ohm.
                rspt2 = Groesster(B / g0);
                // Overwrites the inputs with the voltages across the shunt.
                UEMin = IEMin * rspt2;
                UEMax = IEMax * rspt2;
            }
            else if (B >= g0)
            {
                rspt1 = 0;
                // With rspt1 = 0, an open rspt2 makes k exactly 1.
                rspt2 = double.MaxValue;
            }
            else
            {
                rspt2 = 10;
                // Sets k close to B/g0. Example: g0/B = 3 gives 20 kOhm over 10 kOhm.
                rspt1 = Naechster(DataLib.E2448, rspt2 * (g0 / B - 1));
            }

            // Eingangsfaktor: Shunt in Ohm oder Spannungsteiler (ohne Teiler = 1)
            double k = Strommessung ? rspt2 : rspt2 / (rspt1 + rspt2);
            beta = B / k;
            alfa = q * UV;
            double p = beta - 1 - q; // R2/R1

            // Exact comparison, so only a gain of exactly 1 gives the follower.
            if (beta == 1.0)
            {
                r1e = r3e = double.MaxValue;
                r2e = 0;
            }
            else
            {
                double besteAbw = 0;
                // Sweeps R2 over one decade and keeps the set with the smallest worst-case
                // endpoint error.
                for (int i = 0; i < DataLib.E24.Length; i++)
                {
                    double r2 = DataLib.E24[i] * 10;
                    double r1 = Widerstand(r2, p);
                    double r3 = Widerstand(r2, q);
                    double abw = Math.Max(Math.Abs(UA(xMin, k, r1, r2, r3) - UAMin), Math.Abs(UA(xMax, k, r1, r2, r3) - UAMax));
                    // i == 0 seeds the best value, so its start value of 0 never wins.
                    if (i == 0 || abw < besteAbw)
                    {
                        besteAbw = abw;
                        r1e = r1;
                        r2e = r2;
                        r3e = r3;
                    }
                }
            }

            UAminIst = UA(xMin, k, r1e, r2e, r3e);
            UAmaxIst = UA(xMax, k, r1e, r2e, r3e);

            // Tiefpässe, Widerstände in Ohm
            C_F3 = r2e == 0 ? 0 : 1 / (2 * Math.PI * fg * r2e * 1000);
            // No divider and current mode both have rspt1 = 0, so no capacitor. R is rspt1
            // parallel rspt2, e.g. 20k‖10k = 6.667 kOhm.
            C1_C2 = rspt1 == 0 ? 0 : 1 / (2 * Math.PI * fg * rspt1 * rspt2 / (rspt1 + rspt2) * 1000);
        }

        private double UA(double x, double k, double r1, double r2, double r3)
        {
            return x * k * (1.0 + r2 / r1 + r2 / r3) - UV * r2 / r3;
        }

        // R = r2 / verhaeltnis als E2448-Wert, offen bei Verhältnis <= 0 oder über 10 MOhm
        private static double Widerstand(double r2, double verhaeltnis)
        {
            if (verhaeltnis <= 0)
                return double.MaxValue;
            double r = Naechster(DataLib.E2448, r2 / verhaeltnis);
            // r is in kOhm, so values above 10 MOhm are left open.
            return r > 10000 ? double.MaxValue : r;
        }

        // nächster Wert der Reihe in beliebiger Dekade, 1.0 der nächsten Dekade eingeschlossen
        private static double Naechster(double[] reihe, double x)
        {
            double dekade = Math.Pow(10, Math.Floor(Math.Log10(x)));
            // Starting at the next decade lets x just below it round up, e.g. to 10 rather than
            // 9.1.
            double best = 10 * dekade;
            foreach (double v in reihe)
                if (Math.Abs(v * dekade - x) < Math.Abs(best - x))
                    best = v * dekade;
            return best;
        }

        // größter E24-Wert in beliebiger Dekade, der x nicht übersteigt
        private static double Groesster(double x)
        {
            double dekade = Math.Pow(10, Math.Floor(Math.Log10(x)));
            double best = double.NaN;
            foreach (double v in DataLib.E24)
                if (v * dekade <= x * (1 + 1e-12)) // Rundungsfehler der Dekade zulassen
                    best = v * dekade;
            return best;
        }
    }
}
