/*
 * Reads values from the application's appSettings through ConfigurationManager and returns them as
 * strings, as nullable or defaulted booleans, ints, decimals and doubles, or as FileInfo and
 * DirectoryInfo objects for paths that must already exist. Every typed getter calls GetAppSetting
 * first, so the AppSettingMode decides whether a missing or empty key throws. The getter then
 * treats null and empty alike as "no value". Conversions use the invariant culture, and a value
 * that cannot be parsed becomes an ArgumentException naming the key. Overloads without a mode use
 * Optional, and overloads with a default return that default when the setting is missing or empty.
 */
using System;
using System.Globalization;
using System.Configuration;
using System.IO;

namespace Norrizo.Tools.Common
{
    public static class AppSettingTools
    {
        #region String
        /// <summary>
        /// Optional returns the raw value, which is null when the key is absent.
        /// MandatoryAcceptEmpty throws only when the key is absent. MandatoryForbidEmpty also
        /// throws when the value is an empty string. A null or empty key throws before the
        /// configuration is read.
        /// </summary>
        public static string GetAppSetting(string appSettingKey, AppSettingMode appSettingMode)
        {
            if (string.IsNullOrEmpty(appSettingKey))
                throw new ArgumentNullException("appSettingKey");

            string appSettingValue = ConfigurationManager.AppSettings[appSettingKey];

            switch (appSettingMode)
            {   
                case AppSettingMode.Optional:
                    return appSettingValue;
                case AppSettingMode.MandatoryAcceptEmpty:
                    if (appSettingValue == null)
                        throw new ArgumentException("Missing AppSetting '" + appSettingKey + "' in App.Config");

                    return appSettingValue;
                case AppSettingMode.MandatoryForbidEmpty:
                    if (appSettingValue == null)
                        throw new ArgumentException("Missing AppSetting '" + appSettingKey + "' in App.Config");
                    else if (appSettingValue == String.Empty)
                        throw new ArgumentException("No value for AppSetting '" + appSettingKey + "' in App.Config");

                    return appSettingValue;
                // Any AppSettingMode value outside the three handled ones ends here, with the
                // value's text as the message.
                default:
                    throw new NotImplementedException("" + appSettingMode);
            }
        }

        public static string GetAppSetting(string appSettingKey)
        {
            return GetAppSetting(appSettingKey, AppSettingMode.Optional);
        }

        #endregion

        #region Boolean
        public static bool? GetBoolean(string appSettingKey, AppSettingMode appSettingMode)
        {
            string booleanAppSettingValue = GetAppSetting(appSettingKey, appSettingMode);

            // Null and empty both give null in every mode, so under MandatoryAcceptEmpty an empty
            // value comes back as null rather than as an error.
            if (string.IsNullOrEmpty(booleanAppSettingValue))
                return null;

            try
            {
                // Convert.ToBoolean accepts only "True" or "False" in any letter case, with
                // surrounding whitespace allowed. "1" or "yes" raises FormatException, which is
                // rethrown below as ArgumentException.
                return Convert.ToBoolean(booleanAppSettingValue, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                throw new ArgumentException("The AppSetting '" + appSettingKey + "' can not be converted to boolean.");
            }
        }

        public static bool? GetBoolean(string appSettingKey)
        {
            return GetBoolean(appSettingKey, AppSettingMode.Optional);
        }

        /// <summary>
        /// A missing or empty setting gives defaultValue. A value that is present but malformed
        /// still throws, because only the null result is replaced.
        /// </summary>
        public static bool GetBoolean(string appSettingKey, bool defaultValue)
        {
            bool? value = GetBoolean(appSettingKey, AppSettingMode.Optional);

            if (value.HasValue)
                return value.Value;
            else
                return defaultValue;
        }

        #endregion

        #region Int
        public static int? GetInt(string appSettingKey, AppSettingMode appSettingMode)
        {
            string intAppSettingValue = GetAppSetting(appSettingKey, appSettingMode);

            if (string.IsNullOrEmpty(intAppSettingValue))
                return null;

            try
            {
                // Only FormatException is translated here. A number outside the Int32 range, such
                // as "3000000000", raises OverflowException, which passes through unchanged.
                return Convert.ToInt32(intAppSettingValue, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                throw new ArgumentException("The AppSetting '" + appSettingKey + "' can not be converted to integer.");
            }
        }

        public static int? GetInt(string appSettingKey)
        {
            return GetInt(appSettingKey, AppSettingMode.Optional);
        }

        public static int GetInt(string appSettingKey, int defaultValue)
        {
            int? value = GetInt(appSettingKey, AppSettingMode.Optional);

            if (value.HasValue)
                return value.Value;
            else
                return defaultValue;
        }
        #endregion

        #region Decimal

        public static decimal? GetDecimal(string appSettingKey, AppSettingMode appSettingMode)
        {
            string decimalAppSettingValue = GetAppSetting(appSettingKey, appSettingMode);

            if (string.IsNullOrEmpty(decimalAppSettingValue))
                return null;

            try
            {
                // With the invariant culture, "1.5" is read as one and a half whatever the
                // machine's regional settings are.
                return Convert.ToDecimal(decimalAppSettingValue, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                throw new ArgumentException("The AppSetting '" + appSettingKey + "' can not be converted to decimal.");
            }
        }

        public static decimal? GetDecimal(string appSettingKey)
        {
            return GetDecimal(appSettingKey, AppSettingMode.Optional);
        }

        public static decimal GetDecimal(string appSettingKey, decimal defaultValue)
        {
            decimal? value = GetDecimal(appSettingKey, AppSettingMode.Optional);

            if (value.HasValue)
                return value.Value;
            else
                return defaultValue;
        }

        #endregion

        #region Double

        public static double? GetDouble(string appSettingKey, AppSettingMode appSettingMode)
        {
            string doubleValue = GetAppSetting(appSettingKey, appSettingMode);

            if (string.IsNullOrEmpty(doubleValue))
                return null;

            try
            {
                return Convert.ToDouble(doubleValue, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                throw new ArgumentException("The AppSetting '" + appSettingKey + "' can not be converted to double.");
            }
        }

        public static double? GetDouble(string appSettingKey)
        {
            return GetDouble(appSettingKey, AppSettingMode.Optional);
        }

        public static double GetDouble(string appSettingKey, double defaultValue)
        {
            double? value = GetDouble(appSettingKey, AppSettingMode.Optional);
            if (value.HasValue)
                return value.Value;
            else
                return defaultValue;
        }

        #endregion

        #region Files

        public static FileInfo GetExistingFile(string appSettingKey, AppSettingMode appSettingMode)
        {
            // A relative path is resolved against the process's current directory, so the same
            // setting can name different files depending on where the program is started.
            string filePath = GetAppSetting(appSettingKey, appSettingMode);

            if (string.IsNullOrEmpty(filePath))
                return null;

            // File.Exists returns false rather than throwing for a path it cannot check, so an
            // ill-formed path also ends in this ArgumentException.
            if (!File.Exists(filePath))
                throw new ArgumentException("File '" + filePath + "' from appSetting '" + appSettingKey + "' does not exists.");

            return new FileInfo(filePath);
        }

        public static FileInfo GetExistingFile(string appSettingKey)
        {
            return GetExistingFile(appSettingKey, AppSettingMode.Optional);
        }

        public static DirectoryInfo GetExistingDirectory(string appSettingKey, AppSettingMode appSettingMode)
        {
            string directoryPath = GetAppSetting(appSettingKey, appSettingMode);

            if (string.IsNullOrEmpty(directoryPath))
                return null;

            // Directory.Exists is false for a path that names a file, so a setting pointing at a
            // file fails here.
            if (!Directory.Exists(directoryPath))
                throw new ArgumentException("Directory '" + directoryPath + "' from appSetting '" + appSettingKey + "' does not exists.");

            return new DirectoryInfo(directoryPath);
        }

        public static DirectoryInfo GetExistingDirectory(string appSettingKey)
        {
            return GetExistingDirectory(appSettingKey, AppSettingMode.Optional);
        }

        #endregion
    }
}
