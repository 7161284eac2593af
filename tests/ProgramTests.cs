/*
 * Runs the program's entry point in process with Console.Out swapped for a StringWriter, then
 * checks the text printed for one matching call and for calls that match nothing.
 */
using System;
using System.IO;
using Xunit;

namespace OCSSML.Tests {
    public class ProgramTests {
        static string Run(params string[] args) {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try {
                typeof(frmMain_BIZ).Assembly.EntryPoint.Invoke(null, new object[] { args });
            } finally {
                // This is restored in finally, so an exception from Main does not leave later
                // tests writing into this buffer.
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void StartPrintsTheRowsOfOneCall() {
            Db.Clear("SLDBLIB.GC15MP");
            Db.Insert("SLDBLIB.GC15MP(C15JSDT, C15JSNO, C15GSCD, C15SBNO, C15FIL6)", "20261213", "00001", "SENSI", "001", "감수성");
            Assert.Equal("C15SBNO\tC15FIL6" + Environment.NewLine + "001\t감수성" + Environment.NewLine, Run("fnSelectSensi", "20261213", "00001"));
        }

        [Fact]
        public void StartPrintsUsageForABadName() {
            Assert.StartsWith("usage: OCSSML.exe NAME ARG...", Run("fnNoSuchCall", "C000001"));
            // A known name is not enough: with no ARG, only a method with zero parameters would
            // match.
            Assert.StartsWith("usage: OCSSML.exe NAME ARG...", Run("fnSelect"));
        }
    }
}
