// Stands in for UnityEngine.WWW: a request made when created (see Web.Send); header keys upper case as Unity gives them.
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        byte[] body;

        public WWW(string url)
        {
            var r = Web.Send(url, "GET", new Dictionary<string, string>(), null);
            body = r.Body;
            error = r.Error;
            responseHeaders = r.Headers;
        }

        public string error { get; }
        public Dictionary<string, string> responseHeaders { get; }
        public byte[] bytes => body;
        public string text => System.Text.Encoding.UTF8.GetString(body);
        public bool isDone => true;
        public float progress => 1f;
        public override bool keepWaiting => !isDone;

        /// <summary>Lets go of the response body.</summary>
        public void Dispose() { body = null; }
    }
}
