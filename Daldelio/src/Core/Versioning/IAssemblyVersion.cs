/*
 * Read-only view of an assembly's major, minor and build numbers and an optional build timestamp.
 */
using System;
using System.Reflection;

namespace Daldelio.Core.Versioning
{
    public interface IAssemblyVersion
    {
        Assembly Assembly { get; }

        int Major { get; }

        int Minor { get; }

        int Build { get; }

        DateTime? BuildTimestamp { get; }
    }
}
