// Replacement for the Dialogue System for Unity (PixelCrushers.DialogueSystem): the Lua variable
// table, and sequencer messages that a waiting sequence receives.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PixelCrushers.DialogueSystem {
    public static class Lua {
        public struct Result {
            readonly object value;
            internal Result(object value) { this.value = value; }
            public int AsInt { get { return value == null ? 0 : Convert.ToInt32(value); } }
        }
    }

    public static class DialogueLua {
        static readonly Dictionary<string, object> variables = new Dictionary<string, object>();
        static DialogueLua() { Engine.Resetting += variables.Clear; }

        public static void SetVariable(string variable, object value) { variables[variable] = value; }
        public static Lua.Result GetVariable(string variable) {
            variables.TryGetValue(variable, out object value);
            return new Lua.Result(value);
        }
    }

    public static class Sequencer {
        static event Action<string> received;
        static Sequencer() { Engine.Resetting += () => received = null; }

        public static void Message(string message) { received?.Invoke(message); }

        /// <summary>What a sequence yields on until the message comes, as its WaitForMessage() command.</summary>
        public static IEnumerator WaitForMessage(string message) {
            bool got = false;
            Action<string> handler = m => got |= m == message;
            received += handler;
            while (!got) yield return null;
            received -= handler;
        }
    }
}
