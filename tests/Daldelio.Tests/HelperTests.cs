/*
 * Checks the helper methods against concrete outputs. AssemblyVersion is read from the library's
 * built file and from a run-only dynamic assembly. Flatten, ToStringSafe and ToStringHelper.For
 * are checked for their text shapes. ToFriendlyName is checked for nested generic names and under
 * heavy parallel use.
 */
namespace Daldelio.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Reflection.Emit;
    using System.Threading.Tasks;
    using Daldelio.Core.Versioning;
    using Xunit;

    public class HelperTests
    {
        [Fact]
        public void AssemblyVersionReadsTheFileVersionAndLinkTime()
        {
            var assembly = typeof(ThrowIf).Assembly;
            var version = new AssemblyVersion(assembly);

            // Expects the library to be built as version 1.0.0, so changing the version number
            // breaks this line.
            Assert.Equal(new[] { 1, 0, 0 }, new[] { version.Major, version.Minor, version.Build });
            // The build time read from the assembly must lie within ten minutes of the file's last
            // write time. A file touched long after it was linked fails here.
            Assert.InRange(version.BuildTimestamp.Value, File.GetLastWriteTime(assembly.Location).AddMinutes(-10), File.GetLastWriteTime(assembly.Location).AddMinutes(10));
            // The text starts with v, the three numbers, a dash, the build date and a dot.
            // Whatever follows the dot is not checked.
            Assert.StartsWith("v1.0.0-" + version.BuildTimestamp.Value.ToShortDateString() + ".", version.ToString());
        }

        [Fact]
        public void AssemblyVersionOfADynamicAssemblyFallsBackToItsName()
        {
            var name = new AssemblyName("Dynamic") { Version = new Version(2, 3, 4) };
            // A run-only dynamic assembly has no file to read a build time from, so the timestamp
            // is null.
            var version = new AssemblyVersion(AssemblyBuilder.DefineDynamicAssembly(name, AssemblyBuilderAccess.Run));

            Assert.Null(version.BuildTimestamp);
            // With no build time, the date part shows as (*null), the same marker ToStringSafe
            // uses for null.
            Assert.Equal("v2.3.4-(*null)", version.ToString());
        }

        [Fact]
        public void FlattenJoinsWithPrefixSuffixHeadAndTail()
        {
            var strings = new[] { "a", "b" };

            // Prefix and suffix wrap each item and the separator goes between items. The optional
            // head and tail wrap the whole result.
            Assert.Equal("[a], [b]", strings.Flatten(", ", "[", "]"));
            Assert.Equal("([a], [b])", strings.Flatten(", ", "[", "]", "(", ")"));
            // An empty input yields an empty string, not the bare separators or wrappers.
            Assert.Equal(String.Empty, new String[0].Flatten(", ", "[", "]"));
        }

        [Fact]
        public void ToStringSafeNeverThrows()
        {
            Uri missing = null;
            var uri = new Uri("http://localhost/path");

            Assert.Equal("(*null)", missing.ToStringSafe());
            Assert.Equal("http://localhost/path", uri.ToStringSafe());
            Assert.Equal("/path", uri.ToStringSafe(u => u.AbsolutePath));
            // This URI has an empty query, so Substring(5) throws. For returns the exception's
            // type name in a marker instead of letting it escape.
            Assert.Equal("(*ex!ArgumentOutOfRangeException)", ToStringHelper.For(uri, u => u.Query.Substring(5)));
        }

        [Fact]
        public void ToFriendlyNameShowsGenericArguments()
        {
            Assert.Equal("Int32", typeof(int).ToFriendlyName());
            Assert.Equal("Dictionary<String, List<Int32>>", typeof(Dictionary<string, List<int>>).ToFriendlyName());
            Assert.Equal("List<>", typeof(List<>).ToFriendlyName());

            // Many threads naming new generic types at once share one cache.
            var classes = typeof(Object).Assembly.GetExportedTypes().Where(t => t.IsClass && !t.IsGenericType).Take(120).ToArray();
            // Up to 120 classes give up to 14,400 ordered pairs, and each pair makes a distinct
            // closed Dictionary type. Any lost or mixed-up cache entry would make one expected
            // name mismatch.
            var pairs = classes.SelectMany(a => classes.Select(b => new[] { a, b })).ToArray();
            Parallel.ForEach(pairs, p => Assert.Equal("Dictionary<{0}, {1}>".FormatWith(p[0].Name, p[1].Name), typeof(Dictionary<,>).MakeGenericType(p).ToFriendlyName()));
        }
    }
}
