/*
 * Runs one public static method of frmMain_BIZ named on the command line and prints its result to
 * the console. The first argument picks the method by name and by a parameter count equal to the
 * remaining arguments, which are passed as strings. init runs only after a match is found. A
 * DataTable result becomes tab-separated lines, and any other non-null result becomes one line.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;

namespace OCSSML {
    static class Program {
        // ***************************************************************
        //  서브루틴명 : Main 
        /// <summary>
        /// frmMain_BIZ의 호출 하나를 실행하고 결과를 출력
        /// </summary>
        /// <param name="args">※ 호출명, 인자...</param>
        // ***************************************************************
        [STAThread]
        static void Main(string[] args) {
            // When overloads share both name and count, the first one that reflection returns is
            // used.
            MethodInfo method = args.Length == 0 ? null : typeof(frmMain_BIZ).GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == args[0] && m.GetParameters().Length == args.Length - 1);
            if (method == null) {
                Console.WriteLine("usage: OCSSML.exe NAME ARG...  (NAME: a public call of frmMain_BIZ, with one ARG for each of its parameters)");
                Environment.ExitCode = 1;
                return;
            }

            frmMain_BIZ.init();
            object result = method.Invoke(null, args.Skip(1).ToArray<object>());

            // DataTable: 컬럼명 한 줄, 그 다음 한 행에 한 줄 (탭 구분)
            DataTable dt = result as DataTable;
            if (dt != null) {
                Console.WriteLine(string.Join("\t", dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                foreach (DataRow row in dt.Rows) {
                    Console.WriteLine(string.Join("\t", row.ItemArray));
                }
            } else if (result != null) {
                Console.WriteLine(result);
            }
        }
    }
}
