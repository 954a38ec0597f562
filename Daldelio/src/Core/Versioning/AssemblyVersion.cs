/*
 * Reads version numbers and a build time for a loaded assembly once, at construction, and caches
 * them in read-only fields. Major, Minor and Build prefer the file version resource of the
 * assembly's file on disk. They fall back to the assembly name's version when that resource can't
 * be read. The build time comes from the linker timestamp in the file's PE header. Both file-based
 * lookups trace any failure and return null instead of throwing, so dynamic or file-less
 * assemblies can still be constructed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Daldelio.Core.Versioning
{
    public sealed class AssemblyVersion : IAssemblyVersion
    {
        readonly Version _assemblyVersion;
        /// <summary>
        /// Null when the assembly has no readable file; the version properties then fall back to
        /// _assemblyVersion.
        /// </summary>
        readonly FileVersionInfo _assemblyFileVersionInfo;
        readonly Assembly _assembly;
        readonly DateTime? _buildTimestamp;

        public AssemblyVersion(Assembly assembly)
        {
            ThrowIf.Null(() => assembly);

            _assembly = assembly;
            _assemblyVersion = _assembly.GetName().Version;
            _assemblyFileVersionInfo = GetFileVersionInfo(_assembly);
            _buildTimestamp = GetBuildTimestamp(_assembly);
        }

        public Assembly Assembly
        {
            get
            {
                return _assembly;
            }
        }

        public int Major
        {
            get
            {
                return _assemblyFileVersionInfo == null ? _assemblyVersion.Major : _assemblyFileVersionInfo.FileMajorPart;
            }
        }

        public int Minor
        {
            get
            {
                return _assemblyFileVersionInfo == null ? _assemblyVersion.Minor : _assemblyFileVersionInfo.FileMinorPart;
            }
        }

        public int Build
        {
            get
            {
                // System.Version reports -1 for an unset build component, so the fallback can
                // yield -1.
                return _assemblyFileVersionInfo == null ? _assemblyVersion.Build : _assemblyFileVersionInfo.FileBuildPart;
            }
        }

        public DateTime? BuildTimestamp
        {
            get
            {
                return _buildTimestamp;
            }
        }

        private FileVersionInfo GetFileVersionInfo(Assembly assembly)
        {
            // We can't get a file version from assembly itself, if it wasn't loaded using Assembly.Load(byte), Assembly.LoadFile(string) or Assembly.LoadFrom(string)
            if (assembly == null) return null;
            // Dynamic assemblies exist only in memory and have no file location to read.
            if (assembly.IsDynamic) return null;

            try
            {
                var assemblyFileLocation = assembly.Location;

                // The exception is thrown only to reach the catch below, which traces it and
                // returns null.
                if (!System.IO.File.Exists(assemblyFileLocation))
                    throw new System.IO.FileNotFoundException("Physical file for Assembly '{0}' could not be found on path '{1}'.".FormatWith(assembly.FullName, assemblyFileLocation), assemblyFileLocation);

                return System.Diagnostics.FileVersionInfo.GetVersionInfo(assemblyFileLocation);
            }
            catch (Exception ex)
            {
                var message = "Exception '{0}' occurred while getting a FileVersionInfo object for Assembly '{1}'. Returning 'null' instead of a FileVersionInfo object.".FormatWith(ex.GetType().Name, assembly.FullName);
                Trace.WriteLine(message, "RalnoNor.Core.Versioning.AssemblyVersion.GetFileVersionInfo()");
            }

            return null;
        }

        /// <summary>
        /// Visual Studio embeds this info in the header of the exe file. Using the binary structure of an exe file, 
        /// you can read out the Timestamp field in the IMAGE_FILE_HEADER structure.
        /// </summary>
        private DateTime? GetBuildTimestamp(Assembly assembly)
        {
            if (assembly == null) return null;
            if (assembly.IsDynamic) return null;

            try
            {
                var assemblyFileLocation = assembly.Location;

                if (!System.IO.File.Exists(assemblyFileLocation))
                    throw new System.IO.FileNotFoundException("Physical file for Assembly '{0}' could not be found on path '{1}'.".FormatWith(assembly.FullName, assemblyFileLocation), assemblyFileLocation);

                // Only the first 2048 bytes are read; a PE header offset beyond them makes
                // BitConverter throw, which the catch turns into null.
                var fileBytes = new Byte[2048];

                using (var file = new FileStream(assemblyFileLocation, FileMode.Open, FileAccess.Read))
                    file.Read(fileBytes, 0, fileBytes.Length);

                // The four bytes at 60 hold the offset of the PE header.
                var peHeaderOffset = BitConverter.ToInt32(fileBytes, 60);
                // The PE header starts with the four-byte "PE\0\0" signature, then
                // IMAGE_FILE_HEADER's two-byte machine and section-count fields, so TimeDateStamp
                // sits 8 bytes in.
                var secondsSince1970 = BitConverter.ToInt32(fileBytes, peHeaderOffset + 8);
                var buildTimestamp = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                buildTimestamp = buildTimestamp.AddSeconds(secondsSince1970);
                // The constructed DateTime has unspecified kind, which ToLocalTime treats as UTC;
                // e.g. 86400 seconds gives 2 January 1970 00:00 UTC, shown in the machine's local
                // zone.
                buildTimestamp = buildTimestamp.ToLocalTime();

                return buildTimestamp;
            }
            catch (Exception ex)
            {
                var trace = "Exception '{0}' occurred while getting a DateTime? object, representing the build timestamp, for Assembly '{1}'. Returning 'null' instead of a FileVersionInfo object.".FormatWith(
                    ex.GetType().Name,
                    assembly.FullName
                );

                Trace.WriteLine(trace);
                return null;
            }
        }

        /// <summary>
        /// Overrides the ToString() method. Returns the assembly version in the following format: v#.#.#-date.time, e.g. v1.4.23-31/12/2014.10:15.
        /// </summary>
        public override string ToString()
        {
            // Short date and time formats follow the current culture, so the output's separators
            // vary by machine.
            return "v{0}.{1}.{2}-{3}".FormatWith(
                ToStringHelper.For(Major),
                ToStringHelper.For(Minor),
                ToStringHelper.For(Build),
                ToStringHelper.For(BuildTimestamp, d => d.Value.ToShortDateString() + "." + d.Value.ToShortTimeString()));
        }
    }
}
