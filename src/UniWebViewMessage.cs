using UnityEngine;
using System.Collections.Generic;

public struct UniWebViewMessage {
    public UniWebViewMessage(string rawMessage) : this() {
        this.rawMessage = rawMessage;

        // With fewer than two parts the error is logged and scheme, path and args stay null.
        // Split at the first separator only, so a path or value holding "://" stays whole.
        string[] components = rawMessage.Split(new string[]{"://"}, 2, System.StringSplitOptions.None);
        if (components.Length >= 2) {
            scheme = components[0];
        }
        else {
            Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: "+rawMessage);
            return;
        }

        var realmComponents = "";
        for(var index = 1; index < components.Length; ++index) {
            realmComponents += components[index];
        }

        var realmChunks = realmComponents.Split('?');
        path = realmChunks[0].TrimEnd('/');
        args = new Dictionary<string, string>();

        if (realmChunks.Length > 1) {
            var argChunks = realmChunks[1].Split('&');
            foreach(string argChunk in argChunks) {
                string[] commands = argChunk.Split('=');
                // Pairs without '=' are dropped. In "a=b=c" the value is "b". A duplicate key
                // keeps its last value.
                if (commands.Length>1) {
                    args[commands[0]] = WWW.UnEscapeURL(commands[1]);
                }
            }
        }
    }

    public string rawMessage { get; private set; }
    public string scheme { get; private set; }
    public string path { get; private set; }
    public Dictionary<string, string> args { get; private set; }

}
