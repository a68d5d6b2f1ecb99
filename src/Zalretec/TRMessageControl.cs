using System.Collections;
using System.Collections.Concurrent;

namespace Zalretec {
    /// <summary>The in-box of a TRSocket: its thread queues whole messages, the main thread reads them in order.</summary>
    public class TRMessageControl {
        internal readonly ConcurrentQueue<Hashtable> inBox = new ConcurrentQueue<Hashtable>();

        /// <summary>The oldest message not yet read; false (and null) when none is waiting.</summary>
        public bool ReadMessage(out Hashtable msg) {
            return inBox.TryDequeue(out msg);
        }
    }
}
