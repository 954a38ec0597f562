/*
 * Checks the ThrowIf guards. Each guard takes a lambda returning the variable to check and uses
 * that variable's name as the parameter name. It throws a default exception type unless a second
 * type argument picks another. Messages are expected to name the parameter, the calling test
 * method and its file.
 */
namespace Daldelio.Tests
{
    using System;
    using System.IO;
    using Daldelio.Core.Numbers;
    using Xunit;

    public class ThrowIfTests
    {
        [Fact]
        public void NullNamesTheParameterAndCaller()
        {
            object value = null;

            // The lambda supplies both the value and the name value. The caller's member and file
            // appear in the message without being passed in.
            var exception = Assert.Throws<ArgumentNullException>(() => ThrowIf.Null(() => value));
            Assert.Equal("value", exception.ParamName);
            Assert.StartsWith("Parameter 'value' in member 'NullNamesTheParameterAndCaller' in file '", exception.Message);
            Assert.Contains("' can not be null.", exception.Message);
            // The assembled message must contain no doubled spaces.
            Assert.DoesNotContain("  ", exception.Message);

            // A second type argument replaces ArgumentNullException. With ArgumentException, the
            // parameter name is still filled in.
            Assert.Throws<InvalidOperationException>(() => ThrowIf.Null<object, InvalidOperationException>(() => value));
            Assert.Equal("value", Assert.Throws<ArgumentException>(() => ThrowIf.Null<object, ArgumentException>(() => value)).ParamName);
            value = 1;
            // A non-null value passes without throwing.
            ThrowIf.Null(() => value);
        }

        [Fact]
        public void NullOrEmptyRefusesWhitespace()
        {
            string value = " \t ";

            // A whitespace-only string counts as empty and raises ArgumentNullException.
            Assert.Equal("value", Assert.Throws<ArgumentNullException>(() => ThrowIf.NullOrEmpty(() => value)).ParamName);
            value = null;
            Assert.Throws<InvalidOperationException>(() => ThrowIf.NullOrEmpty<InvalidOperationException>(() => value));
            value = "x";
            ThrowIf.NullOrEmpty(() => value);
        }

        [Fact]
        public void OutOfRangeHonoursTheBounds()
        {
            int value = 5;
            var range = new Int32Range(1, 5);

            // 5 sits on the included maximum and passes, but excluding the maximum makes the same
            // value fail.
            ThrowIf.OutOfRange(() => value, range);
            var exception = Assert.Throws<ArgumentOutOfRangeException>(() => ThrowIf.OutOfRange(() => value, range, isMaximumIncluded: false));
            Assert.Equal("value", exception.ParamName);
            // The message states the value, both bounds and which bounds are included.
            Assert.Contains("was '5' and should be between '1' and '5', where the minimum value is included and maximum value is excluded.", exception.Message);
            value = 0;
            // 0 is below the minimum of 1, so the chosen exception type is thrown.
            Assert.Throws<InvalidOperationException>(() => ThrowIf.OutOfRange<int, InvalidOperationException>(() => value, range));
        }

        [Fact]
        public void FileNotFoundExplainsAndNamesTheMissingFile()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            // A relative name is used, so the message and FileName are expected to carry its
            // FullName, resolved against the current directory.
            var info = new FileInfo(Guid.NewGuid() + ".txt");

            var byPath = Assert.Throws<FileNotFoundException>(() => ThrowIf.FileNotFound(() => path));
            Assert.StartsWith("Parameter 'path' in member 'FileNotFoundExplainsAndNamesTheMissingFile'", byPath.Message);
            Assert.EndsWith("holds a reference to file '" + path + "' that appears non existent.", byPath.Message);
            // A path string is reported exactly as given.
            Assert.Equal(path, byPath.FileName);

            var byInfo = Assert.Throws<FileNotFoundException>(() => ThrowIf.FileNotFound(() => info));
            Assert.EndsWith("holds a reference to file '" + info.FullName + "' that appears non existent.", byInfo.Message);
            Assert.Equal(info.FullName, byInfo.FileName);

            // A custom exception type can replace FileNotFoundException here too.
            Assert.Throws<IOException>(() => ThrowIf.FileNotFound<IOException>(() => info));
            // The library's own assembly file exists, so both the string and the FileInfo checks
            // pass.
            path = typeof(ThrowIf).Assembly.Location;
            info = new FileInfo(path);
            ThrowIf.FileNotFound(() => path);
            ThrowIf.FileNotFound(() => info);
        }
    }
}
