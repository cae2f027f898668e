using System;
using System.IO;
using System.IO.Pipes;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Collaboration.Net;

public static class StreamExtensions
{
  /// <summary>
  /// Four-byte frame terminator written after a message and stripped again by readers that expect
  /// it.
  /// </summary>
  private static readonly byte[] endpattern = new byte[] { 0xff, 0xfe, 0xfd, 0xfc };

  /// <summary>
  /// MD5 over the bytes from the stream's current position to its end; always 16 bytes.
  /// </summary>
  public static byte[] CreateHash(this Stream stream)
  {
    using (var md5 = MD5.Create())
    {
      return md5.ComputeHash(stream);
    }
  }

  /// <summary>
  /// With appendEndPattern the terminator follows the data, so a reader passing endPatternExpected
  /// gets the data back without it.
  /// </summary>
  public static void Write(this Stream stream, byte[] data, bool appendEndPattern = false)
  {
    stream.Write(data, 0, data.Length);
    if (appendEndPattern)
    {
      stream.Write(endpattern, 0, endpattern.Length);
    }
  }
  public static async Task WriteAsync(
    this Stream stream,
    byte[] data,
    bool appendEndPattern = false,
    CancellationToken cancellationToken = default(CancellationToken))
  {
    await stream.WriteAsync(data, 0, data.Length, cancellationToken);
    if (appendEndPattern)
    {
      await stream.WriteAsync(endpattern, 0, endpattern.Length, cancellationToken);
    }
  }
  /// <summary>
  /// Decodes as UTF-8 unless another encoding is given; any terminator is removed before decoding.
  /// </summary>
  public static string ReadString(
    this NetworkStream stream,
    Encoding encoding = null,
    bool endPatternExpected = false,
    int? bufferSize = null)
  {
    var finalEncoding = encoding ?? Encoding.UTF8;
    var data = stream.Read(endPatternExpected, bufferSize);
    return finalEncoding.GetString(data);
  }
  public static byte[] Read(this NetworkStream stream, bool endPatternExpected = false, int? bufferSize = null)
  {
    return stream.Read(s => s.DataAvailable, endPatternExpected, bufferSize);
  }
  /// <summary>
  /// In byte mode no predicate is passed, so only the read results end the loop; in message mode
  /// the first read always runs and further reads follow while the message is incomplete.
  /// </summary>
  public static byte[] Read(this PipeStream stream, bool endPatternExpected = false, int? bufferSize = null)
  {
    var isMessageMode = stream.TransmissionMode == PipeTransmissionMode.Message;
    var reads = 0;
    var isDataAvailable = isMessageMode ? new Func<PipeStream, bool>(s => reads++ == 0 || !s.IsMessageComplete) : null;
    return stream.Read(isDataAvailable, endPatternExpected, bufferSize);
  }
  public static async Task<byte[]> ReadAsync(
    this PipeStream stream,
    bool endPatternExpected,
    int? bufferSize,
    CancellationToken cancellationToken = default(CancellationToken))
  {
    var isMessageMode = stream.TransmissionMode == PipeTransmissionMode.Message;
    var reads = 0;
    var isDataAvailable = isMessageMode ? new Func<PipeStream, bool>(s => reads++ == 0 || !s.IsMessageComplete) : null;
    return await stream.ReadAsync(isDataAvailable, endPatternExpected, bufferSize, cancellationToken);
  }
  public static async Task<byte[]> ReadAsync(
    this PipeStream stream,
    bool endPatternExpected = false,
    CancellationToken cancellationToken = default(CancellationToken))
  {
    return await stream.ReadAsync(endPatternExpected, null, cancellationToken);
  }
  /// <summary>
  /// Collects reads into one array. Without a terminator, a read shorter than the buffer ends the
  /// message, e.g. 300 bytes against the default 10240. With one, a read after which the collected
  /// bytes end with the terminator ends it.
  /// </summary>
  static byte[] Read<TStream>(this TStream stream, Func<TStream, bool> isDataAvailable, bool expectEndPattern, int? bufferSize)
    where TStream : Stream
  {
    var finalBufferSize = bufferSize ?? 10240;
    using (var ms = new MemoryStream())
    {
      var buffer = new byte[finalBufferSize];
      while (isDataAvailable is null || isDataAvailable(stream))
      {
        var bytesRead = stream.Read(buffer, 0, buffer.Length);
        ms.Write(buffer, 0, bytesRead);

        if (expectEndPattern && HasEndPattern(ms.GetBuffer(), (int)ms.Length) || !expectEndPattern && bytesRead < finalBufferSize)
        {
          // Drops the four terminator bytes; they are the tail of the bytes read, which may have
          // come in two reads.
          ms.SetLength(ms.Length - (expectEndPattern ? endpattern.Length : 0));
          break;
        }
        // Zero bytes before the terminator is treated as an error rather than looped on: with a
        // predicate the data was reported as available, without one the stream has ended.
        if (bytesRead == 0)
        {
          throw Api.Create.Exception("Data was available but no bytes has been read.");
        }
      }
      return ms.ToArray();
    }
  }
  static async Task<byte[]> ReadAsync<TStream>(
    this TStream stream,
    Func<TStream, bool> isDataAvailable,
    bool expectEndPattern,
    int? bufferSize,
    CancellationToken cancellationToken = default(CancellationToken))
    where TStream : Stream
  {
    var finalBufferSize = bufferSize ?? 10240;
    using (var ms = new MemoryStream())
    {
      var buffer = new byte[finalBufferSize];
      while (isDataAvailable is null || isDataAvailable(stream))
      {
        var bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken);
        await ms.WriteAsync(buffer, 0, bytesRead, cancellationToken);

        if (expectEndPattern && HasEndPattern(ms.GetBuffer(), (int)ms.Length) || !expectEndPattern && bytesRead < finalBufferSize)
        {
          ms.SetLength(ms.Length - (expectEndPattern ? endpattern.Length : 0));
          break;
        }
        if (bytesRead == 0)
        {
          throw Api.Create.Exception("Data was available but no bytes has been read.");
        }
      }
      return ms.ToArray();
    }
  }

  /// <summary>
  /// Checks only the last four bytes of the filled region; fewer than four bytes read means no
  /// match.
  /// </summary>
  static bool HasEndPattern(byte[] buffer, int bytesRead)
  {
    var endPatternStart = bytesRead - endpattern.Length;
    if (endPatternStart < 0) return false;
    foreach (var patternByte in endpattern)
    {
      if (buffer[endPatternStart] != patternByte) return false;
      endPatternStart++;
    }

    return true;
  }

  public static void Write(this Stream stream, string value, Encoding encoding = null)
  {
    var finalEncoding = encoding ?? Encoding.UTF8;
    stream.Write(finalEncoding.GetBytes(value), false);
  }

  /// <summary>
  /// The timeout is truncated to whole milliseconds, e.g. 2.5 s becomes 2500.
  /// </summary>
  public static void Connect(this NamedPipeClientStream stream, TimeSpan timeout)
  {
    stream.Connect((int)timeout.TotalMilliseconds);
  }

  public static void CopyTo(this Stream input, Stream output)
  {
    var buffer = new byte[8 * 1024]; // Fairly arbitrary size
    int bytesRead;
    while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
    {
      output.Write(buffer, 0, bytesRead);
    }
  }

  /// <summary>
  /// A MemoryStream yields its whole contents regardless of Position, and Position is left as
  /// found; other streams are copied from the current position to the end.
  /// </summary>
  public static byte[] ToArray(this Stream input)
  {
    if (input is MemoryStream memoryStream)
    {
      var currentPosition = memoryStream.Position;
      var array = memoryStream.ToArray();
      memoryStream.Position = currentPosition;
      return array;
    }
    using (var ms = new MemoryStream())
    {
      input.CopyTo(ms);
      return ms.ToArray();
    }
  }

  public static TStruct ReadStruct<TStruct>(this Stream stream) where TStruct : struct
  {
    // Size is the unmanaged marshalled size, which the byte layout of the stream must match.
    var buffer = new byte[Marshal.SizeOf(typeof(TStruct))];
    var readBytes = 0;
    // A single Read may return fewer bytes than asked, so reading repeats until the struct is
    // full; a stream that ends before that throws.
    while (readBytes < buffer.Length)
    {
      var read = stream.Read(buffer, readBytes, buffer.Length - readBytes);
      if (read == 0) throw new EndOfStreamException();
      readBytes += read;
    }
    // Pinned so the buffer's address stays fixed while PtrToStructure reads from it.
    var handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
    try
    {
      return (TStruct)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(TStruct));
    }
    finally
    {
      handle.Free();
    }
  }

  public static void WriteStruct<TStruct>(this Stream stream, TStruct value) where TStruct : struct
  {
    var buffer = new byte[Marshal.SizeOf(value.GetType())];
    var handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
    try
    {
      Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), true);
      stream.Write(buffer, 0, buffer.Length);
    }
    finally
    {
      handle.Free();
    }
  }
}
