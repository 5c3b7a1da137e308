/*
 * Adds two tables to a base financial data set: market bases keyed by underlying code and expiry
 * date, and per-underlying spot, volatility, repo and dividend keyed by code. The constructor
 * builds this schema only when the wrapped DataSet has no tables, so a set that already carries
 * tables keeps them. The accessors reach rows through base-class helpers, by full key or by the
 * code alone.
 */
using System;
using System.Data;

namespace Pricing_Bank
{
    public class FinancialDataSet_Bank : QuoteEvaluation.FinancialDataSet
    {
        public FinancialDataSet_Bank(DataSet dataSet): base(dataSet)
        {
            // A DataSet that already holds any table is used as is, so its schema must already
            // include these tables.
            if (this.dataSet.Tables.Count == 0) InitializeIt();
        }

        public override void InitializeIt()
        {
            // Base tables come first, then the two tables below.
            base.InitializeIt();

            DataTable dataTable;
            DataColumn codeColumn, expiryDateColumn;	 

            // UnderlyingFutureBasis dataTable
            dataTable = addTableToDataSet("UnderlyingFutureBasis");
            codeColumn = addColumnToTable_String(dataTable, "Code", 64);
            expiryDateColumn = addColumnToTable_DateTime(dataTable, "ExpiryDate", DateTime.MinValue);
            // NaN, unlike zero, leaves an unset basis distinguishable from a real basis of zero.
            addColumnToTable_Double(dataTable, "MarketBasis", double.NaN);
            // The composite key allows one basis per code and expiry date.
            setPrimaryKeyToTable(dataTable, new DataColumn[] { codeColumn, expiryDateColumn });

            // UnderlyingExtension dataTable: what the toolbox reads per underlying, in percents a
            // year but the spot
            dataTable = addTableToDataSet("UnderlyingExtension");
            codeColumn = addColumnToTable_String(dataTable, "Code", 64);
            addColumnToTable_Double(dataTable, "Spot", double.NaN);
            addColumnToTable_Double(dataTable, "Volatility", double.NaN);
            addColumnToTable_Double(dataTable, "Repo", 0d);
            addColumnToTable_Double(dataTable, "Dividend", 0d);
            setPrimaryKeyToTable(dataTable, new DataColumn[] { codeColumn });
        }

        /// <summary>
        /// Replaces the rows by those of the file, read with its schema.
        /// </summary>
        public void Reload(string dataSetPath)
        {
            // Clearing first keeps old rows from mixing with the file's rows.
            this.dataSet.Clear();
            this.dataSet.ReadXml(dataSetPath, XmlReadMode.ReadSchema);
        }

        public DataRow UnderlyingExtension(string underlyingCode)
        {
            DataTable dataTable = pointToTheDataTableNamed("UnderlyingExtension");
            return pointToDataRowByKeysOrCreateIt(dataTable, new object[] { underlyingCode });
        }
        public DataRow UnderlyingFutureBasis(string underlyingCode, DateTime futureExpiryDate)
        {
            DataTable dataTable = pointToTheDataTableNamed("UnderlyingFutureBasis");
            return pointToDataRowByKeysOrCreateIt(dataTable, new object[] { underlyingCode, futureExpiryDate });
        }
        public DataRow[] UnderlyingFutureBases(string underlyingCode)
        {
            DataTable dataTable = pointToTheDataTableNamed("UnderlyingFutureBasis");
            // Only the code, the leading key column, is given, so all expiries of that underlying
            // are selected.
            return selectDataRowsByWellRankedPrimaryKeys(dataTable, new object[] { underlyingCode });
        }
    }
}
