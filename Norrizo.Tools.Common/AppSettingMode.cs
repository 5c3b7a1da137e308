/*
 * Declares three modes for a setting: optional, required allowing empty, or required non-empty.
 */
using System.Data.SqlClient;

using Norrizo.Tools.Common;
using Norrizo.Tools.Common.LogTools;

namespace Norrizo.Tools.Common {
    public enum AppSettingMode {
        Optional,
        MandatoryAcceptEmpty,
        MandatoryForbidEmpty
    };
}
