/*
 * Sizes an op-amp amplifier circuit with a WPF window whose bindings write the inputs into one
 * shared OPV_Spannungslupe object. On a button click that object's calc is run first, and its
 * fields are then turned into a text report. The report lists resistor and capacitor values, the
 * output range, the output shift from a 10 K temperature rise, and the worst output deviation for
 * four resistor tolerance levels. The tolerance figures come from ToleranceTest, which uses
 * calcminmax to work out the output for each resistor combination.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Navigation;
using System.Diagnostics;
using System.Windows.Controls;


// OPV Schaltung dimensionieren

namespace WpfApplication1
{

    /// <summary>
    /// Standard resistor series as values within one decade, from 1 up to below 10; an actual value
    /// is one of these times a power of ten.
    /// </summary>
    public static class DataLib
    {
        public static double[] E24 =
            {
            1,1.1,1.2,1.3,1.5,1.6,1.8,2,2.2,2.4,2.7,3,
            3.3,3.6,3.9,4.3,4.7,5.1,5.6,6.2,6.8,7.5,8.2,9.1
            };

        public static double[] E2448 =
        {
            1.00, 1.05, 1.10, 1.15, 1.20, 1.21, 1.27, 1.30, 1.33, 1.40, 1.47, 1.50,
            1.54, 1.60, 1.62, 1.69, 1.78, 1.80, 1.87, 1.96, 2.00, 2.05, 2.15, 2.20,
            2.26, 2.37, 2.40, 2.49, 2.61, 2.70, 2.74, 2.87, 2.94, 3.00, 3.01, 3.16,
            3.30, 3.32, 3.48, 3.60, 3.65, 3.83, 3.90, 4.02, 4.22, 4.30, 4.42, 4.64,
            4.70, 4.87, 5.10, 5.11, 5.36, 5.60, 5.62, 5.90, 6.19, 6.20, 6.49, 6.80,
            6.81, 7.15, 7.50, 7.87, 8.20, 8.25, 8.66, 9.09, 9.10, 9.53
        };
    }


    /// <summary>
    ///     Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The one instance that both the data bindings and the click handler work on.
        /// </summary>
        OPV_Spannungslupe opv1 = new OPV_Spannungslupe();


        public MainWindow()
        {
            this.InitializeComponent();
            // Binds the XAML controls to opv1, so user input lands in its fields before any click.
            DataContext = opv1;
        }

        private void BerechneButton_Click(object sender, RoutedEventArgs e)
        {
            // Must run first: every field read below is one that calc sets.
            opv1.calc();

            StringBuilder sb = new StringBuilder();

            // A gain of exactly 1 is reported as a follower with R1 and R3 open and R2 bridged;
            // otherwise double.MaxValue marks an open resistor.
            if (opv1.beta == 1.0)
                sb.Append("R1 = offen\n");
            else if (opv1.r1e == double.MaxValue)
                sb.Append("R1 = offen\n");
            else
                sb.AppendFormat("R1 = {0} kOhm\n", opv1.r1e);
            if (opv1.beta == 1.0)
                sb.Append("R2 = Brücke\n");
            else if (opv1.r2e == double.MaxValue)
                sb.Append("R2 = offen\n");
            else
                sb.AppendFormat("R2 = {0} kOhm\n", opv1.r2e);
            if (opv1.beta == 1.0)
                sb.Append("R3 = offen\n");
            else if (opv1.r3e == double.MaxValue)
                sb.Append("R3 = offen\n");
            else
                sb.AppendFormat("R3 = {0} kOhm\n", opv1.r3e);

            sb.Append("\n");

            // For the divider resistors, 0 stands for a bridge and double.MaxValue for open.
            if (opv1.rspt1 == 0)
                sb.Append("R_SpT_1 = Brücke\n");
            else if (opv1.rspt1 == double.MaxValue)
                sb.Append("R_SpT_1 = offen\n");
            else
                sb.AppendFormat("R_SpT_1 = {0} kOhm\n", opv1.rspt1);

            if (opv1.rspt2 == 0)
                sb.Append("R_SpT_2 = Brücke\n");
            else if (opv1.rspt2 == double.MaxValue)
                sb.Append("R_SpT_2 = offen\n");
            else if (opv1.Strommessung)
                sb.AppendFormat("R_SpT_2 = {0} Ohm\n", opv1.rspt2);
            else
                sb.AppendFormat("R_SpT_2 = {0} kOhm\n", opv1.rspt2);

            sb.Append("\n");

            sb.AppendFormat("C1 = C2 = {0} F \nC_F3 = {1} F\n", opv1.C1_C2, opv1.C_F3);
            sb.Append("\n");
            sb.AppendFormat("alfa (Offset) = {0};\nbeta(Verstärkung) = {1}\n", opv1.alfa.ToString("F8"), opv1.beta.ToString("F8"));
            sb.AppendFormat("UA min = {0} V;  \nUA max = {1} V\n", opv1.UAminIst.ToString("F5"), opv1.UAmaxIst.ToString("F5"));

            // Example: TDrift 25 gives 250 ppm, so each resistor grows by a factor of 1.00025.
            double DriftPpm = opv1.TDrift * 10; //Temperaturdrift bei DeltaT = 10K in ppm
            double rs1 = opv1.rspt1 + opv1.rspt1 * DriftPpm / 1000000;
            double rs2 = opv1.rspt2 + opv1.rspt2 * DriftPpm / 1000000;



            // double.MaxValue plus its drift share overflows to infinity; it is clamped back to
            // the open marker.
            if (double.IsInfinity(rs1))
                rs1 = double.MaxValue;
            if (double.IsInfinity(rs2))
                rs2 = double.MaxValue;

            //siehe Arbeitsblatt OPV Hduensorferstärkung f1 = f2 * UE_max*rspt_2/(rspt_1+rspt_2)

            double UE_max = opv1.UEMax * rs2 / (rs1 + rs2);

            // In current mode, the input voltage is the maximum current across the drifted shunt,
            // and the divider result above is replaced.
            if (opv1.Strommessung)//siehe Arbeitsblatt OPV Hduensorferstärkung 2 f1 = iT_p_max*RspT_2
                UE_max = opv1.IEMax * opv1.rspt2 + opv1.IEMax * opv1.rspt2 * DriftPpm / 1000000;

            double R1 = opv1.r1e + opv1.r1e * DriftPpm / 1000000;
            double R2 = opv1.r2e + opv1.r2e * DriftPpm / 1000000;
            double R3 = opv1.r3e + opv1.r3e * DriftPpm / 1000000;

            if (double.IsInfinity(R1))
                R1 = double.MaxValue;
            if (double.IsInfinity(R2))
                R2 = double.MaxValue;
            if (double.IsInfinity(R3))
                R3 = double.MaxValue;
            
            // Example: R1 = R2 = R3 = 10, UE_max = 1 V and UV = 5 V give beta = 3 and u_A = 3 − 5
            // = −2 V; an open R1 (MaxValue) makes R2/R1 almost 0.
            double beta = 1.0 + R2 / R1 + R2 / R3;
            double u_A = UE_max * beta - opv1.UV * R2 / R3;
            // Difference between the target maximum output and the output with drifted resistors.
            double UAT = opv1.UAMax - u_A; //Temperatureinfluss von U_A
            sb.AppendFormat("\n max. T Einfluss bei DeltaT = 10K  {0} V\n" , UAT.ToString("F8"));

            // Tolerances are in percent: 0.01 %, 0.1 %, 1 % and 5 %.
            sb.AppendFormat(ToleranceTest(0.01));
            sb.AppendFormat(ToleranceTest(0.1));
            sb.AppendFormat(ToleranceTest(1.0));
            sb.AppendFormat(ToleranceTest(5.0));
                        
            ResultTB.Text = sb.ToString();
        }

        /// <summary>
        /// Computes the nominal output, then sets each of the five resistors to +tol or −tol in all
        /// 32 combinations and returns a line with the largest absolute deviation. Example: tol 1
        /// gives factors 1.01 and 0.99.
        /// </summary>
        public string ToleranceTest(double tol)
        {
            StringBuilder sb = new StringBuilder();

            // Bauteiltoleranzen testen
            double tol_p = 1.0 + tol / 100.0;
            double tol_n = 1.0 - tol / 100.0;

            // zuerst Nennwerte berechnen
            double rs1 = opv1.rspt1;
            double rs2 = opv1.rspt2;
            double R1 = opv1.r1e;
            double R2 = opv1.r2e;
            double R3 = opv1.r3e;
            
            double u = calcminmax(sb, rs1, rs2, R1, R2, R3, opv1.UAMax);
            double UATdiff = 0;

            // dann mit toleranz alle Kombinationen

            for (int i = 0; i < 2; i++)
                for (int i1 = 0; i1 < 2; i1++)
                    for (int i2 = 0; i2 < 2; i2++)
                        for (int i3 = 0; i3 < 2; i3++)
                            for (int i4 = 0; i4 < 2; i4++)
                            {
                                rs1 = opv1.rspt1 * (i == 0 ? tol_p : tol_n);
                                rs2 = opv1.rspt2 * (i1 == 0 ? tol_p : tol_n);
                                R1 = opv1.r1e * (i2 == 0 ? tol_p : tol_n);
                                R2 = opv1.r2e * (i3 == 0 ? tol_p : tol_n);
                                R3 = opv1.r3e * (i4 == 0 ? tol_p : tol_n);
                                double u2 = calcminmax(sb, rs1, rs2, R1, R2, R3, u);

                                // Keeps the largest deviation seen so far, starting from 0.
                                if (Math.Abs(u - u2) > UATdiff)
                                    UATdiff = Math.Abs(u - u2);
                            }

            sb.AppendFormat("maximle Abweichung auf Grund von Fertigungstoleranzen von {0} % der Widerstände: {1} V \n", tol, UATdiff);

            return sb.ToString();
        }

        /// <summary>
        /// Returns the output voltage for the given resistor values, without temperature drift.
        /// Infinities are clamped to the open marker first, and then the divider or shunt input and
        /// the same gain formula as in the click handler are used.
        /// </summary>
        private double calcminmax(StringBuilder sb, double rs1, double rs2, double r1, double r2, double r3, double u)
        {
            if (double.IsInfinity(rs1))
                rs1 = double.MaxValue;
            if (double.IsInfinity(rs2))
                rs2 = double.MaxValue;

            if (double.IsInfinity(r1))
                r1 = double.MaxValue;
            if (double.IsInfinity(r2))
                r2 = double.MaxValue;
            if (double.IsInfinity(r3))
                r3 = double.MaxValue;

            double ue = opv1.UEMax * rs2 / (rs1 + rs2);
            if (opv1.Strommessung)//siehe Arbeitsblatt OPV Hduensorferstärkung 2 f1 = iT_p_max*RspT_2
                ue = opv1.IEMax * rs2;
            double beta = 1.0 + r2 / r1 + r2 / r3;
            double u_A = ue * beta - opv1.UV * r2 / r3;

            return u_A;

        }



        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marks the event as handled after Process.Start has been given the link's address, so
            // WPF does not also navigate to it.
            e.Handled = true;
        }
    }

}
