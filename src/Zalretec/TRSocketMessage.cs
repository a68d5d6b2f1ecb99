namespace Zalretec {
    /// <summary>What TRSocket tells through its TRSocketOnTriggerMessageDelegate (so far only StartNetTimeOut).</summary>
    public class TRSocketMessage {
        public TRSocketMessageType type;

        public TRSocketMessage(TRSocketMessageType type) {
            this.type = type;
        }
    }
}
