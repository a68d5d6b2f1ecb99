using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace Zalretec {
    /// <summary>
    /// The game server link: TCP, one JSON object a line, UTF-8, every value a string. It connects and reads on its
    /// own thread and queues each message, as a Hashtable of strings, in the TRMessageControl.
    /// </summary>
    public class TRSocket {
        const int connectTimeOut = 5000;

        TRMessageControl messageControl;
        TRSocketOnTriggerMessageDelegate onTriggerMessage;
        TcpClient client = new TcpClient();
        NetworkStream stream;
        volatile bool connected;
        volatile bool closed;
        bool isBackStage;

        /// <summary>
        /// Starts connecting at once. onTriggerMessage, if given, is told StartNetTimeOut when the connect has not
        /// finished within connectTimeOut; it is called on the socket's thread, so it should only note it.
        /// </summary>
        public TRSocket(TRMessageControl mc, string ip, int port, TRSocketOnTriggerMessageDelegate onTriggerMessage = null) {
            messageControl = mc;
            this.onTriggerMessage = onTriggerMessage;
            new Thread(() => run(ip, port)) { IsBackground = true, Name = "TRSocket" }.Start();
        }

        void run(string ip, int port) {
            try {
                if (!client.ConnectAsync(ip, port).Wait(connectTimeOut)) {
                    client.Close();
                    if (!closed && onTriggerMessage != null) {
                        onTriggerMessage(new TRSocketMessage(TRSocketMessageType.StartNetTimeOut));
                    }
                    return;
                }
                stream = client.GetStream();
                connected = !closed;
                StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null) {
                    if (line.Length > 0) {
                        messageControl.inBox.Enqueue(parseLine(line));
                    }
                }
            } catch (Exception) {
                // Refused, reset, a line that is not a JSON object, or closed by SocketClose: the link is over.
            }
            connected = false;
            client.Close();
        }

        /// <summary>A non-string value, if one comes, is kept as its JSON text; null stays null.</summary>
        static Hashtable parseLine(string line) {
            Hashtable msg = new Hashtable();
            using (JsonDocument doc = JsonDocument.Parse(line)) {
                foreach (JsonProperty p in doc.RootElement.EnumerateObject()) {
                    msg[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
                        : p.Value.ValueKind == JsonValueKind.Null ? null : p.Value.GetRawText();
                }
            }
            return msg;
        }

        /// <summary>Sends every entry as a string (value.ToString()). Nothing is sent while not connected.</summary>
        public void SendMessage(Hashtable msg) {
            if (!connected) {
                return;
            }
            MemoryStream line = new MemoryStream();
            using (Utf8JsonWriter writer = new Utf8JsonWriter(line, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) {
                writer.WriteStartObject();
                foreach (DictionaryEntry e in msg) {
                    writer.WriteString(e.Key.ToString(), e.Value == null ? null : e.Value.ToString());
                }
                writer.WriteEndObject();
            }
            line.WriteByte((byte)'\n');
            try {
                stream.Write(line.GetBuffer(), 0, (int)line.Length);
            } catch (Exception) {
                SocketClose();
            }
        }

        public void SocketClose() {
            closed = true;
            connected = false;
            client.Close();
        }

        /// <summary>True while connected.</summary>
        public bool GetSocketStatus() {
            return connected;
        }

        /// <summary>Notes that the app is in the background; the link keeps no silence timer, so nothing else changes.</summary>
        public void SetBackStage(bool toBackStage) {
            isBackStage = toBackStage;
        }
    }
}
