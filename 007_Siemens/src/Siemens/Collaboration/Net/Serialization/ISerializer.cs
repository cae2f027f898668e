/*
 * Declares stream-based serialization of a T, plus a file extension and a Base64 string flag.
 */
using System.IO;

namespace Siemens.Collaboration.Net.Serialization
{
    public interface ISerializer<T>
    {
        string FileExtension { get; }
        bool UseBase64ForStringSerialization { get; }

        void Serialize(Stream targetStream, T graph);

        T Deserialize(Stream sourceStream, System.Type type);
    }
}
