/*
 * Provides static helpers: a user@machine identity string, and a reflection check that logs a
 * warning for each delegate field on an object that still has subscribers. The check walks the
 * object's type and every base type, reading their instance and static non-public fields.
 */
using System;
using System.Security.Cryptography;
using System.Web;
using System.Reflection;

using Norrizo.Tools.Common.LogTools;

namespace Norrizo.Tools.Common {
    public static class SystemTools {
        public static string WindowsUserName {
            get {
                // For example, user "user" on machine "HOST01" gives "user@HOST01".
                return Environment.UserName + "@" + Environment.MachineName;
            }
        }

        public static void CheckEventSubscribers(object target) {
            // Walking BaseType is needed because GetFields returns no private fields declared on
            // base types; the loop stops after System.Object.
            for(Type ctrType = target.GetType() ; ctrType != null ; ctrType = ctrType.BaseType) {
                //On récupère la liste des champs
                FieldInfo[] fields = ctrType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Static);

                //On récupère la liste des méthodes
                MethodInfo[] methods = ctrType.GetMethods();

                //On visite ensuite tous les champs pour détecter les délégués
                foreach(FieldInfo field in fields) {
                    // Non-delegate fields fail the cast and null fields throw on
                    // GetInvocationList; the empty catch skips both.
                    try {
                        Delegate eventDelegate = (Delegate)field.GetValue(target);      //Type de l'event à check

                        //Si l'event a des abonnés on les liste
                        if(eventDelegate.GetInvocationList().Length > 0) {
                            // One line per subscriber as [target].[method]; the target part is
                            // empty for static handlers.
                            string subscriberList = "";
                            foreach(Delegate subscriberDelegate in eventDelegate.GetInvocationList())
                                subscriberList += "[" + subscriberDelegate.Target + "].[" + subscriberDelegate.Method.ToString() + "]" + System.Environment.NewLine;

                            Log.Warning("Delegate still plugged", "object='" + target.ToString() + "'" + Environment.NewLine + "type='" + ctrType.ToString() + "'" + Environment.NewLine + "event='" + field.Name + "'" + Environment.NewLine + "subscribers=" + Environment.NewLine + subscriberList);
                        }
                    } catch(Exception) { }
                }
            }
        }
    }
}
