/*
 * Static helpers for a command-line yes/no prompt, type-keyword mapping, a font list, fuzzy name
 * matching, a reflection walk of an object graph, plugin assembly loading, a lock probe and
 * stack-trace shortening. Fuzzy matching scores each candidate with
 * SocreComparisonSeverableString, which splits names into capitalised parts with dissectWord and
 * averages weighted edit distances from ScoreStringComparison. FindListOfNearestWords then sorts
 * the candidates by score and cuts the list at the widest score gap. LoadAssembly fills static
 * caches that an AssemblyResolve handler, attached on its first call, reads, so a reference can
 * only be resolved after LoadAssembly has recorded it.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.IO;
using System.Data.SqlClient;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using System.Reflection;

namespace Norrizo.Tools.Common
{
    public static class Tools
    {
        /// <summary>
        /// A "-" switch wins over a "+" switch for the same shortcut because it is tested first;
        /// with args {"+d"} and shortCut "d" the result is true without asking.
        /// </summary>
        public static bool PromptForExecution(String[] args, string shortCut, string question)
        {
            if (new List<string>(args).Contains("-" + shortCut))
                return false;
            if (new List<string>(args).Contains("+" + shortCut))
                return true;
            Console.WriteLine(question + "\t    Enter Yes or No...");
            // End of input gives null, mapped to an empty string and so to No; any answer starting
            // with y or Y counts as Yes.
            return ((Console.ReadLine() ?? "").ToUpper().StartsWith("Y"));
        }

        /// <summary>
        /// Maps by Type.Name; allowNull adds "?" only for the four value types, is ignored for
        /// string and byte[], and any unlisted type such as Int64 becomes "object".
        /// </summary>
        public static string FieldTypeString(Type dataType, bool allowNull)
        {
            switch (dataType.Name)
            {
                case "Boolean":
                    if (allowNull)
                        return "bool?";
                    return "bool";
                case "DateTime":
                    if (allowNull)
                        return "DateTime?";
                    return "DateTime";
                case "Double":
                    if (allowNull)
                        return "double?";
                    return "double";
                case "Int32":
                    if (allowNull)
                        return "int?";
                    return "int";
                case "String":
                    return "string";
                case "Byte[]":
                    return "byte[]";
                default:
                    return "object";
            }
        }
        /// <summary>
        /// A name that is not installed makes the FontFamily constructor throw ArgumentException,
        /// which is logged and skipped, so the result keeps list order but may be shorter or empty.
        /// </summary>
        public static List<FontFamily> GetMostUsefullFontFamilies()
        {
            string[] mostUsefulFonts = { "Franklin Gothic Medium", "Arial Black", "Verdana", "Comic Sans MS", "Arial", "Palatino Linotype", "Lucida Console", "Courier New", "Impact", "Tahoma", "Sylfaen", "Trebuchet MS", "Lucida Sans Unicode", "Georgia", "Arial Narrow", "Century Gothic", "Bookman Old Style", "Book Antiqua", "Times New Roman" };
            List<FontFamily> fontFamilies = new List<FontFamily>();
            foreach (string fontName in mostUsefulFonts) {
                try {
                    fontFamilies.Add(new FontFamily(fontName));
                } catch (ArgumentException ex) {
                    Log.CodeError(ex);
                }
            }
            return fontFamilies;
        }

        public static string[] FindListOfNearestWords(string wordRecognise, List<string> listString)
        {
            // -1 means no cap; the main overload then replaces it with the list length.
            return FindListOfNearestWords(wordRecognise, listString, -1);
        }

        /// <summary>
        /// Détection en retournant la liste des résultats pertinants
        /// </summary>
        /// <param name="wordRecognise"></param>
        /// <param name="listString"></param>
        /// <returns></returns>
        public static string[] FindListOfNearestWords(string wordRecognise, List<string> listString, int MaxWordReturned)
        {
            // Management of little string list
            if (listString.Count <= MaxWordReturned)
                return listString.ToArray();

            if (MaxWordReturned == -1)
                MaxWordReturned = listString.Count;

            // Calcul all values
            double[] alignementValue = new double[listString.Count];
            for (int i = 0; i < alignementValue.Length; i++)
                alignementValue[i] = SocreComparisonSeverableString(wordRecognise, listString[i]);

            // Sort the list
            SortListString(listString, alignementValue);

            // The sort above has reordered the caller's listString in place by ascending score, so
            // index 0 now holds the best candidate.
            List<string> returnedList = new List<string>();

            // Compute the most interesting diffenrencial of the sorted list
            double maxDifferencial = 0;
            int MaxDifferencialIndex = 0;
            // Finds the widest gap between neighbouring sorted scores within the first
            // MaxWordReturned+1 entries, and >= lets a later equal gap win. Scores 2, 3, 12, 13
            // give gaps 1, 9, 1, so the index becomes 2 and only the two words scoring 2 and 3 are
            // returned.
            for (int i = 1; i < MaxWordReturned +1 && i < listString.Count; i++)
            {
                double difference = alignementValue[i] - alignementValue[i - 1];
                if (difference >= maxDifferencial)
                {
                    maxDifferencial = difference;
                    MaxDifferencialIndex = i;
                }
            }

            

            int valueLimit = 10;
            // Even the best candidate is rejected when its score exceeds 10, so a poor overall
            // match returns an empty array rather than the least bad words.
            if (alignementValue.Length > 0 && alignementValue[0] > valueLimit) // There is no socre low enough
                return new string[0];

            // Return all the result before the most interesting differential
            for (int i = 0; i < MaxWordReturned && i < listString.Count && i < MaxDifferencialIndex; i++)
                returnedList.Add(listString[i]);
            return returnedList.ToArray();
        }

        /// <summary>
        /// Averages n+1 scores with equal weight 1/(n+1), where n is the number of parts of word1:
        /// each part's best score against any part of word2, plus the whole-word score. For
        /// "GetName" against "NameGet" both parts match exactly, so the result is the whole-word
        /// score divided by 3.
        /// </summary>
        public static double SocreComparisonSeverableString(string word1, string word2)
        {
            List<string> subword1 = dissectWord(word1);
            List<string> subword2 = dissectWord(word2);

            double res = 0;
            double coeff = 1.0 / (subword1.Count+1);
            for (int i = 0; i < subword1.Count; i++)
            {
                // An empty word2 has no parts, so MinScoreComparison throws
                // ArgumentOutOfRangeException whenever word1 has a part.
                res += MinScoreComparison(subword1[i], subword2) * coeff;
            }
            res += ScoreStringComparison(word1, word2) * coeff;

            return res;
        }

        /// <summary>
        /// Compare and return the lower score.
        /// word is the word and listWord are the list of all possibility
        /// </summary>
        /// <param name="word1"></param>
        /// <param name="word2"></param>
        /// <returns></returns>
        public static int MinScoreComparison(string word1, List<string> listWord2)
        {
            // listWord2 must hold at least one entry, since the first is read unconditionally.
            int res = ScoreStringComparison(word1, listWord2[0]);
            for (int i = 1; i < listWord2.Count; i++)
            {
                res = Math.Min(res, ScoreStringComparison(word1, listWord2[i]));
            }
            return res;
        }


        /// <summary>
        /// Get the comparison of the two string using the Levenshtein algorithm
        /// </summary>
        /// <param name="word1"></param>
        /// <param name="word2"></param>
        /// <returns></returns>
        public static int ScoreStringComparison(string word1, string word2) // A little Cout = 3, High Cost = 4
        {
            // costs[i, j] holds the cheapest way to turn the first i characters of word1 into the
            // first j characters of word2, so the bottom-right cell is the answer.
            int[,] costs = new int[word1.Length + 1, word2.Length + 1];

            // Cout of insertion   ( horizontale ) 
            // Cout of supression  ( Verticale )
            // Cout of substituion ( diagonale )

            for (int i = 1; i < costs.GetLength(0); i++)
            {
                // Deleting a character of word1 costs 4 and inserting one of word2 costs 3, so the
                // score is asymmetric: "ab" to "a" scores 4, but "a" to "ab" scores 3.
                costs[i, 0] = i * CostDelete;
            }
            for (int j = 1; j < costs.GetLength(1); j++)
            {
                costs[0, j] = j * CostInsert;
            }

            for (int i = 1; i < costs.GetLength(0); i++)
            {
                for (int j = 1; j < costs.GetLength(1); j++)
                {
                    costs[i, j] = Math.Min(costs[i, j - 1] + CostInsert, costs[i - 1, j] + CostDelete);
                    // A match costs 0 and a case-only difference costs 1, so "cat" against "Cat"
                    // scores 1, while any other replaced character costs 3.
                    costs[i, j] = Math.Min(costs[i, j], costs[i - 1, j - 1] + ScoreCharComparison(word1[i - 1], word2[j - 1]));
                }
            }
            return (costs[word1.Length, word2.Length]);
        }
        public const int CostInsert = 3;
        public const int CostDelete = 4;
        public const int CostSubtitution = 3;

        public static int ScoreCharComparison(char char1, char char2)
        {
            if (char1.Equals(char2))
                return 0;
            if (Char.ToLower(char1).Equals(Char.ToLower(char2)))
                return 1;
            return CostSubtitution;
        }

        /// <summary>
        /// Dissect the word regarding its cases
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public static List<string> dissectWord(string word)
        {
            List<string> listWords = new List<string>();

            int indexBegin = 0;
            int indexEnd = 1;

            // An empty word skips every loop and yields an empty list.
            if (word.Length == 1)
            {
                listWords.Add(word.Substring(indexBegin, indexEnd - indexBegin));
                return listWords;
            }

            // Dissect word
            while (indexEnd < word.Length)
            {
                // A part runs from indexBegin over the lowercase characters that follow, and any
                // other character starts the next part: "GetName" gives "Get" and "Name",
                // "getName" gives "get" and "Name", and "ABC" gives "A", "B" and "C".
                while (indexEnd < word.Length && Char.IsLower(word[indexEnd]))
                {
                    indexEnd++;
                }

                listWords.Add(word.Substring(indexBegin, indexEnd - indexBegin));
                indexBegin = indexEnd;
                indexEnd++;
            }
            // A last part of one character, such as the "A" of "GetA", ends the word.
            if (indexBegin < word.Length)
                listWords.Add(word.Substring(indexBegin));

            return listWords;
        }

        /// <summary>
        /// Sort the list of word reagrding to the list of "alignement value"
        /// </summary>
        /// <param name="ListWord"></param>
        /// <param name="alignementValue"></param>
        public static void SortListString(List<string> ListWord, double[] alignementValue)
        {
            // Bubble sort by ascending score, with both collections swapped together; the strict >
            // keeps equal scores in their original order. It loops over alignementValue's length,
            // so ListWord must hold at least that many entries.
            bool changed = false;
            do
            {
                changed = false;
                for (int i = 0; i < alignementValue.Length - 1; i++)
                {
                    if (alignementValue[i] > alignementValue[i + 1])
                    {
                        ChangePosition(i, i + 1, ListWord,alignementValue);
                        changed = true;
                    }
                }
            } while (changed);
        }
        public static void ChangePosition(int i, int j, List<string> ListWord, double[] alignementValue)
        {
            string temps = ListWord[i];
            double tempsAV = alignementValue[i];

            ListWord[i] = ListWord[j];
            alignementValue[i] = alignementValue[j];

            ListWord[j] = temps;
            alignementValue[j] = tempsAV;
        }

        
        /// <summary>
        /// Say if the object is a primitive variable.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static bool isPrimitiveObject(object value)
        {
            // Null, strings and primitive types such as int, double and char are leaves; decimal,
            // DateTime and enums are not primitive, so GetAllObjects walks them.
            if (value == null)
                return true;
            if (value is string)
                return true;
            if ( value.GetType().IsPrimitive)
                return true;
            return false;
        }

        /// <summary>
        /// Renvoi une liste (bourrin en terme de memoire utilisée, mais oblitéré par le garbage collector) de tous les objets accessibles du point de départ.
        /// Très lent et gourmand (quelque secondes par 100'000 objets).
        /// </summary>
        /// <param name="startPoint"></param>
        /// <returns></returns>
        public static List<object> GetAllObjects(object startPoint)
        {
            List<object> listObject = new List<object>();
            Queue<object> objectQueue = new Queue<object>();
            Dictionary<object, object> alreadyAdded = new Dictionary<object, object>();

            // Breadth-first walk: the queue holds objects still to visit, listObject keeps the
            // visit order, and alreadyAdded maps each object found to the object it was reached
            // from.
            objectQueue.Enqueue(startPoint);
            while (objectQueue.Count != 0)
            {
                Thread.Sleep(0);

                // Get the object lsited
                object lastObject = objectQueue.Dequeue();
                listObject.Add(lastObject);

                // Get the other object accessible from the point
                foreach (System.Reflection.FieldInfo fieldInfo in lastObject.GetType().GetFields(
                    System.Reflection.BindingFlags.Instance
                    | System.Reflection.BindingFlags.NonPublic
                    | System.Reflection.BindingFlags.Public))
                {
                    // Instance fields of every visibility are read, so private state is followed
                    // as well as public state.
                    object nextObject = fieldInfo.GetValue(lastObject);
                    if (isPrimitiveObject(nextObject))
                        continue;
                        
                    if (alreadyAdded.ContainsKey(nextObject))
                        continue;

                    alreadyAdded.Add(nextObject, lastObject);
                    objectQueue.Enqueue(nextObject);
                }

                if (lastObject is System.Collections.IEnumerable)
                {
                    System.Collections.IEnumerable enumerable = (System.Collections.IEnumerable)lastObject;
                    
                    foreach (object nextObject in enumerable)
                    {
                        if (isPrimitiveObject(nextObject))
                            continue;

                        if (alreadyAdded.ContainsKey(nextObject))
                            continue;

                        alreadyAdded.Add(nextObject, lastObject);
                        objectQueue.Enqueue(nextObject);
                    }
                }
            }

            return listObject;
        }

        public static string GetFullPath(string localFileName)
        {
            // Resolves against the folder of the assembly that contains Tools, not the working
            // directory; Path.Combine returns localFileName unchanged when it is already rooted.
            string assemblyDirectory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            return System.IO.Path.Combine(assemblyDirectory, localFileName);
        }

        private class AssemblyPath
        {
            public AssemblyPath(AssemblyName assemblyName, string fullFileName)
            {
                this.AssemblyName = assemblyName;
                this.FullFileName = fullFileName;
            }
            public readonly AssemblyName AssemblyName;
            public readonly string FullFileName;
        }

        /// <summary>
        /// Shared with currentDomain_AssemblyResolve: candidate files for references, loaded
        /// assemblies by full display name, and loaded assemblies by normalised path.
        /// </summary>
        private static List<AssemblyPath> assemblyPaths = new List<AssemblyPath>();
        private static Dictionary<string, System.Reflection.Assembly> loadedNameAssemblies = new Dictionary<string, System.Reflection.Assembly>();
        private static Dictionary<string, System.Reflection.Assembly> loadedPathAssemblies = new Dictionary<string, System.Reflection.Assembly>();
        public static System.Reflection.Assembly LoadAssembly(string fullFileName)
        {
            FileInfo fi = new FileInfo(fullFileName);
            if (loadedPathAssemblies.ContainsKey(fi.FullName))
                return loadedPathAssemblies[fi.FullName];

            plugOnceToAssemblyResolve();
            // Assembly.LoadFile does not look in the file's folder for dependencies; the handler
            // attached just before supplies them from assemblyPaths.
            System.Reflection.Assembly assembly=System.Reflection.Assembly.LoadFile(fullFileName);
            loadedPathAssemblies.Add(fi.FullName, assembly);
            // Add throws ArgumentException if an assembly with the same full name was already
            // loaded from another path.
            loadedNameAssemblies.Add(assembly.GetName().FullName,assembly);

            string directoryName = Path.GetDirectoryName(fullFileName);

            // A reference is recorded only when a .dll, or failing that an .exe, with its simple
            // name sits in the same folder.
            foreach (AssemblyName an in assembly.GetReferencedAssemblies())
            {
                string dllFileName = System.IO.Path.Combine(directoryName, an.Name + ".dll");
                string exeFileName = System.IO.Path.Combine(directoryName, an.Name + ".exe");
                if (File.Exists(dllFileName))
                    assemblyPaths.Add(new AssemblyPath(an, dllFileName));
                else if (File.Exists(exeFileName))
                    assemblyPaths.Add(new AssemblyPath(an, exeFileName));
            }

            return assembly;
        }

        private static bool pluggedToAssemblyResolve = false;
        private static void plugOnceToAssemblyResolve()
        {
            if (pluggedToAssemblyResolve)
                return;
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(currentDomain_AssemblyResolve);
            pluggedToAssemblyResolve = true;
        }

        static System.Reflection.Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Log.CodeDebug(args.Name);
            // args.Name must equal the full display name, including version, culture and public
            // key token, to match.
            if (loadedNameAssemblies.ContainsKey(args.Name))
                return (loadedNameAssemblies[args.Name]);

            foreach (AssemblyPath ap in assemblyPaths)
            {
                if (ap.AssemblyName.FullName == args.Name)
                {
                    // The first recorded file with the requested name wins, and an assembly loaded
                    // here is not added to loadedNameAssemblies.
                    return System.Reflection.Assembly.LoadFile(ap.FullFileName);
                }
            }
            return null;
        }

        /// <summary>
        /// Waits up to 30 seconds for the lock. lockTimedOut is true when the lock was not acquired;
        /// the lock is released at once when it was acquired, and a timeout throws.
        /// </summary>
        public static void CheckLocker(object locker, string lockerName)
        {
            bool lockTimedOut=false;
            try
            {
                // Monitor is reentrant, so a thread that already holds locker succeeds at once.
                lockTimedOut = !Monitor.TryEnter(locker, 30000);
            }
            finally
            {
                if (!lockTimedOut) Monitor.Exit(locker);
            }
            if ( lockTimedOut )
                throw new TimeoutException("TestLocker('"+lockerName+"') can not access to the locker.");
        }

        // Method for smaller stack trace in console
        public static string FormatStackTraceSmaller(Exception ex)
        {
            string trace = ex.ToString();
            trace = System.Text.RegularExpressions.Regex.Replace(trace, @"( +at )(.*\.)([^.]+\.[^.]+)(\(.*\)( in [A-Z]:\\.+\.cs:line \d+)?)", "$1$3$4");
            trace = System.Text.RegularExpressions.Regex.Replace(trace, @"( +at .+)(\(.+\))(( in [A-Z]:\\.+\.cs:line \d+)?)", "$1()$3");
            trace = System.Text.RegularExpressions.Regex.Replace(trace, @"( +at .+\(.*\) in )([A-Z]:.*\\)([^\\]+\.cs:line \d+)", "$1$3");
            return trace;
        }

    }



}
