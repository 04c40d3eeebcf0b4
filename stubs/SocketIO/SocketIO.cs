// Stand-in for the socket.io client component. The game server is not part of this project: the socket's
// other end is the console or a test, which hands events in with Receive and reads what was sent in Sent.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace SocketIO
{
    public class SocketIOComponent : MonoBehaviour
    {
        private readonly Dictionary<string, List<Action<SocketIOEvent>>> handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
        private readonly Queue<SocketIOEvent> received = new Queue<SocketIOEvent>();

        public readonly List<SocketIOEvent> Sent = new List<SocketIOEvent>();

        private void Start()
        {
            received.Enqueue(new SocketIOEvent("open", null));
        }

        /// <summary>Events from the server are handed to their handlers here, once a frame.</summary>
        private void Update()
        {
            while (received.Count > 0)
            {
                SocketIOEvent e = received.Dequeue();
                if (handlers.TryGetValue(e.name, out List<Action<SocketIOEvent>> list))
                    list.ForEach(handler => handler(e));
            }
        }

        public void On(string ev, Action<SocketIOEvent> callback)
        {
            if (!handlers.ContainsKey(ev))
                handlers[ev] = new List<Action<SocketIOEvent>>();
            handlers[ev].Add(callback);
        }

        public void Emit(string ev)
        {
            Emit(ev, null);
        }

        public void Emit(string ev, JSONObject data)
        {
            Sent.Add(new SocketIOEvent(ev, data));
            Engine.Print("emit " + ev + (data == null ? string.Empty : " " + data));
        }

        /// <summary>The server sends an event.</summary>
        public void Receive(string ev, JSONObject data)
        {
            received.Enqueue(new SocketIOEvent(ev, data));
        }
    }

    public class SocketIOEvent
    {
        public string name;
        public JSONObject data;

        public SocketIOEvent(string name, JSONObject data)
        {
            this.name = name;
            this.data = data;
        }
    }

    public class JSONObject
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private readonly JsonNode node;

        public JSONObject(string json)
        {
            node = JsonNode.Parse(json);
        }

        private JSONObject(JsonNode node)
        {
            this.node = node;
        }

        /// <summary>The member of that name, or null where there is none.</summary>
        public JSONObject this[string key] => node is JsonObject obj && obj[key] != null ? new JSONObject(obj[key]) : null;

        /// <summary>The JSON text: a number as its digits, a string in double quotes.</summary>
        public override string ToString()
        {
            return node == null ? "null" : node.ToJsonString(Options);
        }
    }
}
