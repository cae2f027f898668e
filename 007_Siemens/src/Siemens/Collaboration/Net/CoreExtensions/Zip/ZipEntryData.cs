/*
 * Positional record describing one zip entry; two instances are equal when all six values match.
 */
using System;
using System.IO;

namespace Siemens.Collaboration.Net.CoreExtensions.Zip
{
	public record ZipEntryData(FileSystemInfo Output, string FullName, string Name, long Length, long CompresseedLength, DateTimeOffset LastWriteTime);
}
