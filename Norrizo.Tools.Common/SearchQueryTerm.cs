/*
 * Defines immutable query pieces. A term is either a bare text term or a column/value pair with an
 * operator, and a component pairs one term with a query operator. All three concrete constructors
 * are internal, so these objects can only be created inside this assembly.
 */
namespace Norrizo.Tools.Common
{
    public abstract class SearchQueryTerm
    {
        protected SearchQueryTerm() { }
    }

    public class SearchQueryTermSimple : SearchQueryTerm
    {
        public readonly string Term;
        internal SearchQueryTermSimple(string term)
        {
            this.Term = term;
        }

    }
    public class SearchQueryTermColumn : SearchQueryTerm
    {
        public readonly string Column;
        public readonly string Value;
        public readonly TermColumnOperator Operator;
        internal SearchQueryTermColumn(string column, string value, TermColumnOperator operateur)
        {
            this.Column = column;
            Value = value;
            Operator = operateur;
        }
    }

    public class SearchQueryComponent
    {
        public readonly SearchQueryOperator Operator;
        /// <summary>
        /// Holds either term subclass, so readers must type-test it to tell a bare term from a
        /// column comparison.
        /// </summary>
        public readonly SearchQueryTerm Term;

        internal SearchQueryComponent(SearchQueryOperator oper, SearchQueryTerm term)
        {
            Operator = oper;
            Term = term;
        }

    }
}
