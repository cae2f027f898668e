using System;
using System.IO;
using System.IO.Compression;
using Siemens.Collaboration.Net.Extensions.ExplicitExtensions;

namespace Siemens.Collaboration.Net.CoreExtensions
{
    /// <summary>
    /// Names an object entry as a directory holding the Base64 of the type's assembly-qualified
    /// name ('/' written as '_', so it is no separator), with a file named by index. For example,
    /// index 7 gives "0007.obj".
    /// </summary>
    class ZipObjectEntry
    {
        const string EntryExtension = ".obj";
        public ZipArchiveEntry Entry { get; }
        public Type Type { get; }
        public int Index { get; }

        public ZipObjectEntry(ZipArchiveEntry existingEntry)
        {
            this.Entry = existingEntry;
            var parts = existingEntry.NormalizedFullName().Split(Path.DirectorySeparatorChar);
            // Type.GetType returns null when the name cannot be resolved.
            this.Type = System.Type.GetType(parts[0].Replace('_', '/').ToByteArray().ToUtf8String());
            var indexString = parts[1];
            // Strips ".obj" (4 characters). Indexes of 10000 or more have more digits but still
            // parse.
            this.Index = (indexString.Substring(0, indexString.Length-EntryExtension.Length).ToInt32());
        }

        public ZipObjectEntry(ZipArchive zipArchive, Type type, int index)
        {
            this.Type = type;
            this.Index = index;
            var directoryName = type.AssemblyQualifiedName.GetBytes().ToBase64String().Replace('/', '_');
            var fileName = Path.Combine(directoryName, $"{index:0000}{EntryExtension}");
            Entry = zipArchive.CreateEntry(fileName, CompressionLevel.Optimal);
        }
    }
}
