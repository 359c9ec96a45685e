// Stand-in for the Firebase Cloud Messaging plug-in (Firebase.Messaging), whose push service can't
// be reached here. A token handler is handed a newly made registration token; Deliver, the
// stand-in's own call, raises MessageReceived as an arriving push message would.
using System;

namespace Firebase.Messaging
{
    public class FirebaseMessage
    {
        public string From { get; internal set; }
    }

    public class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; internal set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; internal set; }
    }

    public static class FirebaseMessaging
    {
        private static EventHandler<MessageReceivedEventArgs> _messageReceived;

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add { value(null, new TokenReceivedEventArgs { Token = Guid.NewGuid().ToString("N") }); }
            remove { }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived
        {
            add { _messageReceived += value; }
            remove { _messageReceived -= value; }
        }

        /// <summary>A push message from that sender arrives.</summary>
        public static void Deliver(string from)
        {
            _messageReceived?.Invoke(null, new MessageReceivedEventArgs { Message = new FirebaseMessage { From = from } });
        }

        internal static void Forget() { _messageReceived = null; }
    }
}
