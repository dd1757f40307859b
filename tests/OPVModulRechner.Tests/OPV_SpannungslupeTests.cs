/*
 * xUnit tests that give OPV_Spannungslupe its inputs through object initializers, call calc once
 * and compare the public result fields with values worked by hand. A last test matches the
 * window's bindings against the class's settable properties. Each test builds a fresh instance
 * because calc overwrites UEMin and UEMax in current mode.
 */
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using WpfApplication1;
using Xunit;

namespace OPVModulRechner.Tests
{
    public class OPV_SpannungslupeTests
    {
        // Spannung 10…15 V -> 0…5 V: B = 1, A = 10, q = 2, g0 = 3 > B: Teiler 20k/10k
        [Fact]
        public void Spannungsteiler()
        {
            var opv = new OPV_Spannungslupe { SpannungenMessen = true, UEMin = 10, UEMax = 15, UAMin = 0, UAMax = 5, UV = 5 };
            opv.calc();

            Assert.Equal(20, opv.rspt1, 9);
            Assert.Equal(10, opv.rspt2, 9);
            Assert.Equal(3, opv.beta, 9);
            Assert.Equal(10, opv.alfa, 9);
            Assert.Equal(double.MaxValue, opv.r1e);
            // p = beta - 1 - q = 3 - 1 - 2 = 0, so Widerstand leaves R1 open; R3 is the series
            // value nearest R2/2.
            Assert.Equal(opv.r2e / 2, opv.r3e, 9);
            Assert.Equal(0, opv.UAminIst, 6);
            Assert.Equal(5, opv.UAmaxIst, 6);
            // The tolerance is 12 decimals, so the rounded constant fits; the divider filter sees
            // 20k parallel to 10k.
            Assert.Equal(2.3873e-8, opv.C1_C2, 12); // 1/(2π·1 kHz·6,667 kOhm)
        }

        // Spannung 2…2,5 V -> 0…5 V: B = 10 >= g0 = 5: kein Teiler, R2/R1 = 5, R2/R3 = 4, genau mit 12k/2,4k/3k
        [Fact]
        public void OhneTeiler()
        {
            var opv = new OPV_Spannungslupe { SpannungenMessen = true, UEMin = 2, UEMax = 2.5, UAMin = 0, UAMax = 5, UV = 5 };
            opv.calc();

            Assert.Equal(0, opv.rspt1);
            // With rspt2 as double.MaxValue the divider is open; k = MaxValue/(0 + MaxValue) = 1,
            // so beta equals B.
            Assert.Equal(double.MaxValue, opv.rspt2);
            Assert.Equal(10, opv.beta, 9);
            Assert.Equal(20, opv.alfa, 9);
            Assert.Equal(12, opv.r2e, 9);
            // p = 10 - 1 - 4 = 5, so R1 = 12k / 5 = 2.4k.
            Assert.Equal(2.4, opv.r1e, 9);
            Assert.Equal(3, opv.r3e, 9);
            Assert.Equal(5, opv.UAmaxIst, 9);
            Assert.Equal(1.3263e-8, opv.C_F3, 12); // 1/(2π·1 kHz·12 kOhm)
            Assert.Equal(0, opv.C1_C2);
        }

        /// <summary>
        /// 0…5 V to 0…5 V gives B = 1, A = 0 and q = 0, so g0 = 1 and no divider; beta = 1 takes
        /// the follower branch.
        /// </summary>
        [Fact]
        public void Spannungsfolger()
        {
            var opv = new OPV_Spannungslupe { SpannungenMessen = true, UEMin = 0, UEMax = 5, UAMin = 0, UAMax = 5, UV = 5 };
            opv.calc();

            Assert.Equal(1.0, opv.beta);
            Assert.Equal(double.MaxValue, opv.r1e);
            Assert.Equal(0, opv.r2e);
            Assert.Equal(double.MaxValue, opv.r3e);
            Assert.Equal(0, opv.C_F3);
            // UA = 5·1·(1 + 0/Max + 0/Max) - 5·0/Max = 5.
            Assert.Equal(5, opv.UAmaxIst, 9);
        }

        // Strom 1…2 A -> 0…5 V: B = 5 V/A, q = 1, g0 = 2: Shunt 2,4 Ohm (größter E24-Wert <= 2,5)
        [Fact]
        public void Strommessung()
        {
            var opv = new OPV_Spannungslupe { IEMin = 1, IEMax = 2, UAMin = 0, UAMax = 5, UV = 5 };
            opv.calc();

            Assert.Equal(0, opv.rspt1);
            Assert.Equal(2.4, opv.rspt2, 9);
            // calc writes the shunt voltage back into UEMax: 2 A · 2.4 Ohm = 4.8 V.
            Assert.Equal(4.8, opv.UEMax, 9);
            Assert.Equal(5 / 2.4, opv.beta, 9);
            Assert.Equal(0, opv.UAminIst, 9);
            Assert.Equal(5, opv.UAmaxIst, 9);
        }

        // B = 0,3 V/A: 3 · 0,1 liegt im double knapp über 0,3, der Shunt muss trotzdem 0,3 Ohm sein
        [Fact]
        public void ShuntUnterEinemOhmTrifftE24Wert()
        {
            var opv = new OPV_Spannungslupe { IEMin = 0, IEMax = 10, UAMin = 0, UAMax = 3, UV = 5 };
            opv.calc();

            // Groesster uses the decade 0.1, and 3·0.1 is 0.30000000000000004; only the 1e-12
            // tolerance admits it.
            Assert.Equal(0.3, opv.rspt2, 12);
        }

        // 10…15 V -> 0…5 V mit beta = 10: rspt1 nächst 10k·9 = 90 kOhm -> 90,9 kOhm
        [Fact]
        public void VerstaerkungVorgeben()
        {
            var opv = new OPV_Spannungslupe { SpannungenMessen = true, BetaVorgeben = true, BetaSoll = 10, UEMin = 10, UEMax = 15, UAMin = 0, UAMax = 5, UV = 5 };
            opv.calc();

            Assert.Equal(90.9, opv.rspt1, 9);
            // beta = B/k = 1 / (10/100.9) = 10.09, not BetaSoll, because the divider uses the
            // rounded series value.
            Assert.Equal(10.09, opv.beta, 9);
        }

        // ein frisches Fenster (alles 0) rechnet NaN statt einer Ausnahme
        [Fact]
        public void NullEingabenGebenNaN()
        {
            var opv = new OPV_Spannungslupe();
            // xMax - xMin = 0 gives B = 0/0 = NaN, and double arithmetic carries it through
            // without throwing.
            opv.calc();

            Assert.True(double.IsNaN(opv.UAmaxIst));
        }

        // jede Bindung in MainWindow.xaml muss eine setzbare Eigenschaft treffen, und jede Eingabe gebunden sein
        [Fact]
        public void FensterBindungenTreffenEingaben()
        {
            // The path is built from this source file's directory, two levels up to the repository
            // root.
            string xaml = File.ReadAllText(Path.Combine(Verzeichnis(), "../../src/OPVModulRechner/MainWindow.xaml"));
            // Only the plain form {Binding Name} is matched.
            var bindungen = Regex.Matches(xaml, @"\{Binding (\w+)\}").Select(m => m.Groups[1].Value).OrderBy(n => n);
            // Strommessung has no setter and is left out. Both lists are sorted, so order doesn't
            // matter, but a duplicate binding would make them differ.
            var eingaben = typeof(OPV_Spannungslupe).GetProperties().Where(p => p.SetMethod != null && p.SetMethod.IsPublic).Select(p => p.Name).OrderBy(n => n);

            Assert.Equal(eingaben, bindungen);
        }

        private static string Verzeichnis([CallerFilePath] string datei = "")
        {
            return Path.GetDirectoryName(datei);
        }
    }
}
