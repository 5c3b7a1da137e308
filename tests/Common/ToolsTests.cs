/*
 * Unit tests of the static helpers in Norrizo.Tools.Common. They cover time formatting,
 * switch-or-console prompts, C# type names, word similarity, object-graph walking, assembly paths,
 * stack trace shortening, and SecurityProvider hashing and RSA. Each test works on its own values;
 * only the prompt test swaps a process-wide stream, and it puts the original back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norrizo.Tools.Common;
using Norrizo.Tools.Common.LogTools;
using Xunit;

namespace GarlaLin.Tests.Common
{
    public class ToolsTests
    {
        class Node { public Node Next; public string Name = "n"; }

        class FakeTrace : Exception
        {
            /// <summary>
            /// The fixed text gives FormatStackTraceSmaller a known frame with a namespace,
            /// parameters and a full file path to trim.
            /// </summary>
            public override string ToString() { return "System.Exception: boom\n   at Ns.Sub.Class.Method(Int32 a, String b) in C:\\src\\dir\\File.cs:line 12"; }
        }

        [Fact]
        public void DateTimeToolsFormatSpans()
        {
            Assert.Equal("1m 30s", DateTimeTools.TimeSpanFormatFancy(TimeSpan.FromSeconds(90)));
            // Once days appear, the zero hour and minute units are still written.
            Assert.Equal("1d 0h 0m 1s", DateTimeTools.TimeSpanFormatFancy(TimeSpan.FromSeconds(86401)));
            // TimeSpanFormat keeps counting hours past 24 instead of showing days, and the
            // millisecond form pads milliseconds to three digits.
            Assert.Equal("25:00:05", DateTimeTools.TimeSpanFormat(new TimeSpan(25, 0, 5)));
            Assert.Equal("00:00:01.500", DateTimeTools.TimeSpanFormatWithMilliseconds(TimeSpan.FromMilliseconds(1500)));
        }

        [Fact]
        public void PromptForExecutionReadsSwitchesThenConsole()
        {
            // With both +x and -x given, the answer is false; a lone +x answers true without
            // reading the console.
            Assert.False(Tools.PromptForExecution(new[] { "+x", "-x" }, "x", "Go?"));
            Assert.True(Tools.PromptForExecution(new[] { "+x" }, "x", "Go?"));
            // Console.In is global, so the original reader is restored in finally after the fake
            // answers.
            TextReader input = Console.In;
            try
            {
                Console.SetIn(new StringReader("yes\n"));
                Assert.True(Tools.PromptForExecution(new string[0], "x", "Go?"));
                Console.SetIn(new StringReader("no\n"));
                Assert.False(Tools.PromptForExecution(new string[0], "x", "Go?"));
            }
            finally { Console.SetIn(input); }
        }

        [Fact]
        public void FieldTypeStringNamesCSharpTypes()
        {
            // The nullable flag adds "?" only to value types: string and byte[] stay as they are,
            // and decimal comes back as object.
            Assert.Equal("int?", Tools.FieldTypeString(typeof(int), true));
            Assert.Equal("DateTime", Tools.FieldTypeString(typeof(DateTime), false));
            Assert.Equal("string", Tools.FieldTypeString(typeof(string), true));
            Assert.Equal("byte[]", Tools.FieldTypeString(typeof(byte[]), true));
            Assert.Equal("object", Tools.FieldTypeString(typeof(decimal), false));
        }

        [Fact]
        public void NearestWordsScoreAndSort()
        {
            Assert.Equal(1, Tools.ScoreStringComparison("cat", "Cat"));
            // Scores are not symmetric: a missing trailing letter scores 3, an extra one scores 4,
            // and a difference in case only scores 1.
            Assert.Equal(3, Tools.ScoreStringComparison("ab", "abc"));
            Assert.Equal(4, Tools.ScoreStringComparison("abc", "ab"));
            Assert.Equal(new[] { "Get", "All", "Objects" }, Tools.dissectWord("GetAllObjects"));
            // dissectWord splits before each capital, so a run of capitals gives one-letter words;
            // for example, "ABc" gives "A" and "Bc".
            Assert.Equal(new[] { "A", "Bc" }, Tools.dissectWord("ABc"));
            // The score for two names that differ only in case is compared to 22/3 at nine decimal
            // places.
            Assert.Equal(22.0 / 3, Tools.SocreComparisonSeverableString("MyName", "myname"), 9);
            // With a limit of 2, the exact match comes first and the close spelling second. With
            // words that are all far from "Xy", even a limit of 1 returns nothing.
            Assert.Equal(new[] { "Name", "Nome" }, Tools.FindListOfNearestWords("Name", new List<string> { "Other", "Nome", "Completely", "Name" }, 2));
            Assert.Empty(Tools.FindListOfNearestWords("Xy", new List<string> { "Completely", "Different", "Words" }, 1));
            // Without a limit the words are still scored, sorted and cut at the largest gap.
            Assert.Equal(new[] { "Name", "Nome", "Other" }, Tools.FindListOfNearestWords("Name", new List<string> { "Other", "Nome", "Completely", "Name" }));
        }

        [Fact]
        public void GetAllObjectsWalksACycleOnce()
        {
            Node a = new Node(), b = new Node();
            a.Next = b;
            b.Next = a;
            // The start object is not marked as seen, so it comes back once through the cycle.
            Assert.Equal(new object[] { a, b, a }, Tools.GetAllObjects(a));
        }

        [Fact]
        public void AssemblyPathsLocksAndStacks()
        {
            string dir = Path.GetDirectoryName(typeof(Tools).Assembly.Location);
            // GetFullPath resolves a relative name against the folder of the Tools assembly, not
            // the working directory.
            Assert.Equal(Path.Combine(dir, "x.txt"), Tools.GetFullPath("x.txt"));
            string path = typeof(Assert).Assembly.Location;
            // Loading the same path twice returns the same Assembly instance.
            Assert.Same(Tools.LoadAssembly(path), Tools.LoadAssembly(path));
            object locker = new object();
            Tools.CheckLocker(locker, "free");
            // Calling CheckLocker on a free lock leaves it unheld on this thread afterwards.
            Assert.False(System.Threading.Monitor.IsEntered(locker));
            // The shortened frame keeps only the class, the method name and the file name; the
            // namespace, the parameter list and the directory are dropped.
            Assert.Equal("System.Exception: boom\n   at Class.Method() in File.cs:line 12", Tools.FormatStackTraceSmaller(new FakeTrace()));
        }

        [Fact]
        public void SecurityProviderHashesAndEncrypts()
        {
            byte[] stored = SecurityProvider.CreateHashPassword("secret");
            // The stored hash is 64 bytes long, and validation is case-sensitive on the password.
            Assert.Equal(64, stored.Length);
            Assert.True(SecurityProvider.ValidatePassword("secret", stored));
            Assert.False(SecurityProvider.ValidatePassword("Secret", stored));
            string storedText = SecurityProvider.CreateStoredHashedPassword("secret");
            // Two stored hashes of the same password differ, so stored text can only be checked
            // through ValidatePassword, not compared directly.
            Assert.NotEqual(storedText, SecurityProvider.CreateStoredHashedPassword("secret"));
            Assert.True(SecurityProvider.ValidatePassword("secret", SecurityProvider.Base64Decode(storedText)));

            SecurityProvider provider = new SecurityProvider();
            // The private key comes back as XML, which FromXmlString below accepts, and the public
            // key comes from the same provider instance.
            string privateKey = provider.CreatePublicPrivateKey();
            string encrypted = SecurityProvider.CreateStoredEncryptedPassword("secret", provider.CreatePublicKey());
            Assert.Equal("secret", SecurityProvider.DecryptPassword(encrypted, privateKey));
            byte[] challenge = SecurityProvider.CreateChallenge();
            SecurityProvider.CheckRandonness(challenge);
            // The challenge makes a full round trip: it is encrypted with the public modulus and
            // exponent, then decrypted either from the private key string or from an RSA object
            // loaded with that key.
            byte[] sent = SecurityProvider.EncryptWithRSAPublicKey(challenge, provider.PublicKeyModulus, provider.PublicKeyExponent);
            Assert.Equal(challenge, SecurityProvider.DecryptWithRSAPrivateKey(sent, privateKey));
            System.Security.Cryptography.RSACryptoServiceProvider rsa = new System.Security.Cryptography.RSACryptoServiceProvider();
            rsa.FromXmlString(privateKey);
            Assert.Equal(challenge, SecurityProvider.Decrypt(sent, rsa));
        }

        [Fact]
        public void SecurityProviderRejectsBadInput()
        {
            Assert.Throws<System.Security.SecurityException>(() => SecurityProvider.CheckRandonness(new byte[32]));
            Assert.Throws<FormatException>(() => SecurityProvider.DecryptPassword("not base64!", new SecurityProvider().CreatePublicPrivateKey()));
            Assert.Throws<IndexOutOfRangeException>(() => SecurityProvider.ValidatePassword("secret", new byte[8]));
            // Base64Decode maps null to an empty array. The byte comparer treats two nulls as
            // equal, but null and an empty array as different.
            Assert.Empty(SecurityProvider.Base64Decode(null));
            Assert.Equal("", SecurityProvider.Base64Encode(new byte[0]));
            Assert.True(SecurityProvider.AreBytesArrayEquals(null, null));
            Assert.False(SecurityProvider.AreBytesArrayEquals(null, new byte[0]));
        }
    }
}
