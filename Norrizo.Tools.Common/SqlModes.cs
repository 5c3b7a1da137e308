/*
 * Declares how a SQL command is executed and which retry policy applies.
 */
namespace Norrizo.Tools.Common {
    public enum SqlExecuteMode {
        NonQuery,
        Scalar,
        Reader
    }

    public enum SqlRetryMode {
        NoRetry,
        QuickRetry,
        LongRetry
    }
}
