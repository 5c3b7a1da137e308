/*
 * Declares how search terms combine, including negated forms, and how a term compares against a
 * column.
 */
using Norrizo.Tools.Common;
using Norrizo.Tools.Common.LogTools;

namespace Norrizo.Tools.Common {
    public enum SearchQueryOperator {
        And,
        Or,
        AndNot,
        OrNot
    }
    public enum TermColumnOperator {
        Equal,
        Like,
        Higer,
        Lower,
        HigerOrEqual,
        LowerOrEqual
    }
}
