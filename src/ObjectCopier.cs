using System;
using System.Runtime.Serialization;
using System.IO;

public static class ObjectCopier {
    /// <summary>
    /// Perform a deep Copy of the object.
    /// </summary>
    /// <typeparam name="T">The type of object being copied.</typeparam>
    /// <param name="source">The object instance to copy.</param>
    /// <returns>The copied object.</returns>
    public static T Clone<T>(T source) {
        // The serializer needs the Serializable attribute; checking first fails with a clear
        // message instead of inside Serialize.
        if (!typeof(T).IsSerializable)
        {
            throw new ArgumentException("The type must be serializable.", "source");
        }

        // Don't serialize a null object, simply return the default for that object
        if (Object.ReferenceEquals(source, null)) {
            return default(T);
        }

        var formatter = new DataContractSerializer(typeof(T), new DataContractSerializerSettings { PreserveObjectReferences = true });
        Stream stream = new MemoryStream();
        using (stream) {
            // The copy is made through a full serialize and deserialize, so every serializable
            // field in the graph is copied, not shared.
            formatter.WriteObject(stream, source);
            // Rewinds the stream so Deserialize reads from the first byte written.
            stream.Seek(0, SeekOrigin.Begin);
            return (T)formatter.ReadObject(stream);
        }
    }
}
