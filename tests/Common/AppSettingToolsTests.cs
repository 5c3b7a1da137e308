/*
 * Checks the app setting reader against keys of the test configuration. It covers the typed
 * conversions, the defaults used for missing or empty keys, how the three modes treat missing and
 * empty values, and the exceptions for malformed values, overflow, missing paths and an empty key
 * name.
 */
using System;
using System.IO;
using Norrizo.Tools.Common;
using Xunit;

namespace GarlaLin.Tests.Common
{
    // The keys are in tests/App.config.
    public class AppSettingToolsTests
    {
        [Fact]
        public void ConvertsEachType()
        {
            Assert.Equal("abc", AppSettingTools.GetAppSetting("Common.Text"));
            Assert.True(AppSettingTools.GetBoolean("Common.Bool"));
            Assert.Equal(42, AppSettingTools.GetInt("Common.Int"));
            Assert.Equal(1.5m, AppSettingTools.GetDecimal("Common.Decimal"));
            Assert.Equal(2.25, AppSettingTools.GetDouble("Common.Double"));
            // The Directory key must name an existing directory that resolves to the working
            // directory.
            Assert.Equal(new DirectoryInfo(".").FullName, AppSettingTools.GetExistingDirectory("Common.Directory").FullName);
            // The second argument is returned in place of a missing value or, as for Common.Empty,
            // an empty one.
            Assert.False(AppSettingTools.GetBoolean("Common.Missing", false));
            Assert.Equal(7, AppSettingTools.GetInt("Common.Empty", 7));
            Assert.Equal(0.5m, AppSettingTools.GetDecimal("Common.Missing", 0.5m));
            Assert.Equal(0.5, AppSettingTools.GetDouble("Common.Missing", 0.5));
            // A missing key gives null, while a key naming no existing file throws, as
            // BadValuesThrow shows.
            Assert.Null(AppSettingTools.GetExistingFile("Common.Missing"));
        }

        [Fact]
        public void ModesRuleMissingAndEmptyValues()
        {
            Assert.Null(AppSettingTools.GetAppSetting("Common.Missing", AppSettingMode.Optional));
            Assert.Equal("", AppSettingTools.GetAppSetting("Common.Empty", AppSettingMode.MandatoryAcceptEmpty));
            // In MandatoryAcceptEmpty an empty value converts to a null int instead of failing to
            // parse.
            Assert.Null(AppSettingTools.GetInt("Common.Empty", AppSettingMode.MandatoryAcceptEmpty));
            Assert.Throws<ArgumentException>(() => AppSettingTools.GetAppSetting("Common.Missing", AppSettingMode.MandatoryAcceptEmpty));
            Assert.Throws<ArgumentException>(() => AppSettingTools.GetAppSetting("Common.Missing", AppSettingMode.MandatoryForbidEmpty));
            Assert.Throws<ArgumentException>(() => AppSettingTools.GetBoolean("Common.Empty", AppSettingMode.MandatoryForbidEmpty));
            // An empty key name throws ArgumentNullException even in Optional mode.
            Assert.Throws<ArgumentNullException>(() => AppSettingTools.GetAppSetting("", AppSettingMode.Optional));
        }

        [Fact]
        public void BadValuesThrow()
        {
            Assert.Throws<ArgumentException>(() => AppSettingTools.GetBoolean("Common.BadBool", true));
            Assert.Throws<ArgumentException>(() => AppSettingTools.GetInt("Common.Text"));
            // A number too big for an int throws OverflowException, not ArgumentException, so a
            // caller catching only the latter misses it.
            Assert.Throws<OverflowException>(() => AppSettingTools.GetInt("Common.BigInt"));
            Assert.Throws<ArgumentException>(() => AppSettingTools.GetDecimal("Common.Text"));
            Assert.Throws<ArgumentException>(() => AppSettingTools.GetDouble("Common.Text"));
            Assert.Throws<ArgumentException>(() => AppSettingTools.GetExistingFile("Common.MissingFile"));
            Assert.Throws<ArgumentException>(() => AppSettingTools.GetExistingDirectory("Common.MissingFile"));
        }
    }
}
