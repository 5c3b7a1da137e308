/*
 * Runs SqlCommand executions with retries on transient failures, and reads or writes nullable
 * column values. Execute loops on one command. A SqlException that IsCriticalSqlException marks
 * non-critical, or another exception that NetTools.IsTimeOut accepts, leads to a pause in
 * afterSqlTimeOut and another try. This goes on until both the try limit and the elapsed-time
 * limit of the retry mode are reached. The reader and parameter helpers map DBNull to null and
 * back.
 */
using System;
using System.Data.SqlClient;
using System.Threading;

namespace Norrizo.Tools.Common
{
    public static class SqlTools
    {
        /// <summary>
        /// A CommandTimeout of 0 means an unlimited wait for SqlCommand, so LongRetry leaves such
        /// commands untouched.
        /// </summary>
        private const int noSqlCommandTimeOut = 0;

        #region trySql

        /// <summary>
        /// QuickRetry waits a flat second. LongRetry waits tryCount squared seconds (1, 4, 9, ...)
        /// and raises the command timeout to 60 + 60 × tryCount seconds when that exceeds the
        /// current value, e.g. a 1 s wait and a 120 s timeout after the first failure. NoRetry
        /// never gets here, because its limits of 1 try and 0 ms are already met at the first
        /// failure.
        /// </summary>
        static void afterSqlTimeOut(SqlCommand sqlCommand, SqlRetryMode sqlRetryMode, int tryCount)
        {
            switch (sqlRetryMode)
            {
                case SqlRetryMode.QuickRetry:
                    Thread.Sleep(1000);
                    return;
                case SqlRetryMode.LongRetry:
                    Thread.Sleep(1000 * tryCount * tryCount);
                    int timeOut = 60 + tryCount*60;
                    if (sqlCommand.CommandTimeout != noSqlCommandTimeOut && timeOut > sqlCommand.CommandTimeout)
                        sqlCommand.CommandTimeout = timeOut;
                    return;
                default:
                    throw new NotImplementedException();
            }
        }

        public static int ExecuteNonQuery(SqlCommand sqlCommand, SqlRetryMode sqlRetryMode)
        {
            return (int)Execute(sqlCommand, sqlRetryMode, SqlExecuteMode.NonQuery);
        }

        public static object ExecuteScalar(SqlCommand sqlCommand, SqlRetryMode sqlRetryMode)
        {
            return Execute(sqlCommand, sqlRetryMode, SqlExecuteMode.Scalar);
        }

        /// <summary>
        /// The reader is returned open, and the caller is responsible for disposing it.
        /// </summary>
        public static SqlDataReader ExecuteReader(SqlCommand sqlCommand, SqlRetryMode sqlRetryMode)
        {
            return (SqlDataReader)Execute(sqlCommand, sqlRetryMode, SqlExecuteMode.Reader);
        }

        static object Execute(SqlCommand sqlCommand, SqlRetryMode sqlRetryMode, SqlExecuteMode sqlExecuteMode)
        {
            // The start time is in milliseconds, the same unit getMaxNumberOfTicks returns.
            int currentTickCount = Environment.TickCount;
            int tryCount = 1;
            while (true)
            {
                try
                {
                    switch (sqlExecuteMode)
                    {
                        case SqlExecuteMode.NonQuery:
                            return sqlCommand.ExecuteNonQuery();
                        case SqlExecuteMode.Scalar:
                            return sqlCommand.ExecuteScalar();
                        case SqlExecuteMode.Reader:
                            return sqlCommand.ExecuteReader();
                        default:
                            throw new NotImplementedException();
                    }
                }
                catch (SqlException ex)
                {
                    if (IsCriticalSqlException(ex))
                        throw;

                    // Gives up only when both limits are hit. QuickRetry with fast failures keeps
                    // retrying past the third try until 30 s have passed. If each QuickRetry try
                    // fails after 40 s, it stops at the third try.
                    if (tryCount >= getMaxNumberOfTries(sqlRetryMode) && (Environment.TickCount - currentTickCount) >= getMaxNumberOfTicks(sqlRetryMode))
                        throw;
                }
                catch (Exception ex)
                {
                    // Non-SQL exceptions are retried only when NetTools.IsTimeOut accepts them;
                    // anything else propagates at once.
                    if (!NetTools.IsTimeOut(ex))
                        throw;

                    if (tryCount >= getMaxNumberOfTries(sqlRetryMode) && (Environment.TickCount - currentTickCount) >= getMaxNumberOfTicks(sqlRetryMode)) 
                        throw;
                }
                // Reached only after a retryable failure; it pauses, and for LongRetry may raise
                // the timeout before the next try.
                afterSqlTimeOut(sqlCommand, sqlRetryMode, tryCount);

                tryCount++;
            }
        }

        /// <summary>
        /// Returns false only for the numbers in the first group, which Execute treats as
        /// retryable. Every other number is critical and rethrown immediately.
        /// </summary>
        public static bool IsCriticalSqlException(SqlException ex)
        {
            switch (ex.Number)
            {
                case -2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 9:
                case 10:
                case 1205:
                    return false;
                // These cases give the same result as the final return true.
                case 547: // "Error when inserting in an FK field"
                case 2601: // "Duplicate key in a unicity key"
                case 2627: // "Duplicate key in a unicity key" (after sql server 2005)
                case 18456: // "Login error"
                case 4060: // "Connection error"
                    return true;
            }

            return true;
        }

        /// <summary>
        /// Minimum number of tries before giving up; the time limit below must also be reached.
        /// </summary>
        static int getMaxNumberOfTries(SqlRetryMode sqlRetryMode)
        {
            switch (sqlRetryMode)
            {
                case SqlRetryMode.NoRetry:
                    return 1;
                case SqlRetryMode.QuickRetry:
                    return 3;
                case SqlRetryMode.LongRetry:
                    return 10;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Minimum elapsed milliseconds before giving up: 0, 30,000 and 600,000 for the three
        /// modes.
        /// </summary>
        static double getMaxNumberOfTicks(SqlRetryMode sqlRetryMode)
        {
            switch (sqlRetryMode)
            {
                case SqlRetryMode.NoRetry:
                    return (new TimeSpan(0, 0, 0)).TotalMilliseconds;
                case SqlRetryMode.QuickRetry:
                    return (new TimeSpan(0, 0, 30)).TotalMilliseconds;
                case SqlRetryMode.LongRetry:
                    return (new TimeSpan(0, 10, 0)).TotalMilliseconds;
                default:
                    throw new NotImplementedException();
            }
        }
        #endregion

        /// <summary>
        /// Returns null instead of DBNull.Value, so the typed getters can unbox straight to
        /// nullable types. The column's CLR type must match exactly; for example, a bigint column
        /// read with GetNullableInt throws InvalidCastException.
        /// </summary>
        public static object GetValue(SqlDataReader sqlReader, int index)
        {
            object value = sqlReader[index];
            if (value == DBNull.Value)
                return null;

            return value;
        }

        public static string GetNullableString(SqlDataReader sqlReader, int index)
        {
            return (string)GetValue(sqlReader, index);
        }
        public static int? GetNullableInt(SqlDataReader sqlReader, int index)
        {
            return (int?)GetValue(sqlReader, index);
        }
        public static long? GetNullableLong(SqlDataReader sqlReader, int index)
        {
            return (long?)GetValue(sqlReader, index);
        }
        public static double? GetNullableDouble(SqlDataReader sqlReader, int index)
        {
            return (double?)GetValue(sqlReader, index);
        }
        public static decimal? GetNullableDecimal(SqlDataReader sqlReader, int index)
        {
            return (decimal?)GetValue(sqlReader, index);
        }
        public static bool? GetNullableBool(SqlDataReader sqlReader, int index)
        {
            return (bool?)GetValue(sqlReader, index);
        }
        public static DateTime? GetNullableDateTime(SqlDataReader sqlReader, int index)
        {
            return (DateTime?)GetValue(sqlReader, index);
        }


        /// <summary>
        /// Behaves like the index overload after GetOrdinal resolves the name; GetOrdinal throws
        /// IndexOutOfRangeException for an unknown column.
        /// </summary>
        public static object GetValue(SqlDataReader sqlReader, string name)
        {
            int index = sqlReader.GetOrdinal(name);
            object value = sqlReader[index];
            if (value == DBNull.Value)
                return null;

            return value;
        }

        public static string GetNullableString(SqlDataReader sqlReader, string name)
        {
            return (string)GetValue(sqlReader, name);
        }
        public static int? GetNullableInt(SqlDataReader sqlReader, string name)
        {
            return (int?)GetValue(sqlReader, name);
        }
        public static long? GetNullableLong(SqlDataReader sqlReader, string name)
        {
            return (long?)GetValue(sqlReader, name);
        }
        public static double? GetNullableDouble(SqlDataReader sqlReader, string name)
        {
            return (double?)GetValue(sqlReader, name);
        }
        public static decimal? GetNullableDecimal(SqlDataReader sqlReader, string name)
        {
            return (decimal?)GetValue(sqlReader, name);
        }
        public static bool? GetNullableBool(SqlDataReader sqlReader, string name)
        {
            return (bool?)GetValue(sqlReader, name);
        }
        public static DateTime? GetNullableDateTime(SqlDataReader sqlReader, string name)
        {
            return (DateTime?)GetValue(sqlReader, name);
        }

        /// <summary>
        /// Null is sent as DBNull.Value, because SqlClient does not send a parameter whose value is
        /// null as SQL NULL.
        /// </summary>
        public static void AddNullableParameter(SqlCommand sqlCommand, string parameterName, object value)
        {
            if (value == null)
                sqlCommand.Parameters.Add(new SqlParameter(parameterName, DBNull.Value));
            else
                sqlCommand.Parameters.Add(new SqlParameter(parameterName, value));
        }
    }
}
