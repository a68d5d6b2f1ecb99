/*
 * Converts text to and from a Base64 string of its UTF-8 bytes compressed with GZip;
 * DecompressBase64 reverses CompressBase64.
 */
using System.IO;
using System.Text;
using Unity.IO.Compression;

namespace Zalretec {
    public class Compression {
        public static string CompressBase64(string input) {
            byte[] inputBytes = Encoding.UTF8.GetBytes(input);
            using (MemoryStream outputStream = new MemoryStream()) {
                // The GZip stream must be disposed before ToArray, so that its final block and
                // footer are written into outputStream.
                using (var gZipStream = new GZipStream(outputStream, CompressionMode.Compress)) {
                    gZipStream.Write(inputBytes, 0, inputBytes.Length);
                }
                inputBytes = outputStream.ToArray();
            }
            return System.Convert.ToBase64String(inputBytes);
        }

        public static string DecompressBase64(string input) {
            byte[] inputBytes = System.Convert.FromBase64String(input);
            using (var gZipStream = new GZipStream(new MemoryStream(inputBytes), CompressionMode.Decompress)) {
                const int size = 4096;
                byte[] buffer = new byte[size];
                using (MemoryStream outputStream = new MemoryStream()) {
                    int stream;
                    // Reads in 4096-byte chunks until Read returns 0, appending each chunk, so
                    // output of any length is reassembled.
                    do {
                        stream = gZipStream.Read(buffer, 0, size);
                        if (stream > 0) {
                            outputStream.Write(buffer, 0, stream);
                        }
                    }
                    while (stream > 0);
                    inputBytes = outputStream.ToArray();
                }
            }
            return Encoding.UTF8.GetString(inputBytes);
        }
    }
}
