// Stands in for the Backtory SDK's cloud code and response types: answers each function (callers ask for string bodies) with the text of <Folder>/<fn>.json,
// where "$<field>" stands for the JSON of that field of the request (the server's answer holds what was sent).
using System;
using System.IO;

namespace Backtory.Core.Public
{
    public interface IBacktoryResponse<T>
    {
        bool Successful { get; }
        int Code { get; }
        T Body { get; }
    }

    public class BacktoryResponse<T> : IBacktoryResponse<T>
    {
        public int Code { get; set; }
        public T Body { get; set; }
        public bool Successful { get { return Code >= 200 && Code < 300; } }
        public BacktoryResponse(int code, T body) { Code = code; Body = body; }

        // Hands the answer to the callback on a later frame, like a network reply.
        internal static void Answer(Action<IBacktoryResponse<T>> callback, int code, T body)
        {
            UnityEngine.Engine.Post(() => callback(new BacktoryResponse<T>(code, body)));
        }
    }

    public static class BacktoryCloudcode
    {
        // Folder of answer files: env VV_CLOUDCODE, else stubs/Plugins/Backtory/cloudcode above the current or program folder.
        public static string Folder = Environment.GetEnvironmentVariable("VV_CLOUDCODE") ?? UnityEngine.Engine.FindUp(Path.Combine("stubs", "Plugins", "Backtory", "cloudcode"));

        public static void RunInBackground<T>(string functionName, object requestBody, Action<IBacktoryResponse<T>> callback)
        {
            UnityEngine.Engine.Log("[cloudcode] " + functionName + " " + RestSharp.SimpleJson.SerializeObject(requestBody));
            string file = Path.Combine(Folder, functionName + ".json");
            if (!File.Exists(file)) { BacktoryResponse<T>.Answer(callback, 404, default(T)); return; }
            string body = File.ReadAllText(file).Trim();
            if (requestBody is System.Collections.Generic.IDictionary<string, object> fields)
                foreach (var f in fields) body = body.Replace("\"$" + f.Key + "\"", RestSharp.SimpleJson.SerializeObject(f.Value));
            BacktoryResponse<T>.Answer(callback, 200, (T)(object)body);
        }
    }
}
