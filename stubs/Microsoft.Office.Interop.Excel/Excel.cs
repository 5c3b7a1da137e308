// Stand-in for Microsoft.Office.Interop.Excel (the Excel COM interop assembly, not served by NuGet):
// only the types and members GarlaLin's ExcelPricer calls. A running Excel hands out objects of
// these types through COM; without Excel nothing implements them.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// An Excel window, reached from its window handle.
    /// </summary>
    public interface Window
    {
        Application Application { get; }
    }

    /// <summary>
    /// The Excel application: its open workbooks, and Run, which runs a macro with up to 30
    /// arguments and returns its result.
    /// </summary>
    public interface Application
    {
        Workbooks Workbooks { get; }

        object Run(object Macro,
            [Optional] object Arg1,
            [Optional] object Arg2,
            [Optional] object Arg3,
            [Optional] object Arg4,
            [Optional] object Arg5,
            [Optional] object Arg6,
            [Optional] object Arg7,
            [Optional] object Arg8,
            [Optional] object Arg9,
            [Optional] object Arg10,
            [Optional] object Arg11,
            [Optional] object Arg12,
            [Optional] object Arg13,
            [Optional] object Arg14,
            [Optional] object Arg15,
            [Optional] object Arg16,
            [Optional] object Arg17,
            [Optional] object Arg18,
            [Optional] object Arg19,
            [Optional] object Arg20,
            [Optional] object Arg21,
            [Optional] object Arg22,
            [Optional] object Arg23,
            [Optional] object Arg24,
            [Optional] object Arg25,
            [Optional] object Arg26,
            [Optional] object Arg27,
            [Optional] object Arg28,
            [Optional] object Arg29,
            [Optional] object Arg30);
    }

    /// <summary>
    /// The open workbooks of an Excel application, enumerated as Workbook.
    /// </summary>
    public interface Workbooks : IEnumerable
    {
    }

    public interface Workbook
    {
        string Name { get; }

        string FullName { get; }

        Application Application { get; }
    }
}
