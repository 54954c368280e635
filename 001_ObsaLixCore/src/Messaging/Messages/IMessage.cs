/*
 * A command message holding its command text and the text to send, a response list, errors and a
 * completion code that can be awaited.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaLix.Core.Messaging.Errors;

namespace ObsaLix.Core.Messaging.Messages
{
    public interface IMessage
    {
        string CommandText { get; set; }

        string CommandTextToSend { get; set; }

        bool HasErrors { get; }

        List<IError> Errors { get; }

        List<string> Response { get; }

        int ResponseTimeout { get; set; }

        bool HasResponseStarted { get; set; }

        bool IsFromCache { get; set; }

        ResponseCode ResponseCode { get; }

        /// <summary>
        /// Building, preparing, line processing, finish detection and completion are separate
        /// calls; TryGetValue reports success by bool while GetValue returns the string directly.
        /// </summary>
        void BuildMessage();

        void PrepareMessage();

        bool ProcessLine(string line);

        bool HasResponseFinished(string line);

        void Completed(ResponseCode responseCode);

        Task<ResponseCode> WaitAsync();

        bool TryGetValue(string propertyName, out string value, bool usePropertyFullPath = true);

        string GetValue(string propertyName, bool usePropertyFullPath = true);
    }
}
