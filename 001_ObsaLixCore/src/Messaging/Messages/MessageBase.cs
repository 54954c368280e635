/*
 * Represents a text command sent to a device, together with the line-by-line reply it receives. A
 * caller prepares the message, which resets state and creates a fresh completion source, and
 * builds the text to send. It then feeds each received line to ProcessLine. Error lines are
 * recorded, a matching !Done, !Failed or echoed comment line ends the reply and completes the task
 * from WaitAsync, and other non-comment lines are stored as response text. Values can then be
 * looked up by property name in the stored lines.
 */
using ObsaLix.Core.Messaging.Errors;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObsaLix.Core.Messaging.Messages
{
    public abstract class MessageBase : IMessage
    {      
        public virtual string CommandText { get; set; }
        public virtual string CommandTextToSend { get; set; }
        public bool HasErrors => Errors.Count > 0;
        public List<IError> Errors { get; private set; }
        public List<string> Response { get; private set; }
        public int ResponseTimeout { get; set; }
        private TaskCompletionSource<ResponseCode> MessageCompletionSource { get; set; }
        public bool HasResponseStarted { get; set; }
        public bool IsFromCache { get; set; }
        public ResponseCode ResponseCode { get; private set; }

        public MessageBase()
        {
            CommandText = string.Empty;
            Errors = new List<IError>();
            ResponseTimeout = (int)TimeSpan.FromSeconds(5).TotalMilliseconds;
            Response = new List<string>();
        }
        /// <summary>
        /// Must run before each send. WaitAsync and Completed use the completion source created
        /// here, and a reused message would otherwise keep its old errors and lines.
        /// </summary>
        public void PrepareMessage()
        {
            HasResponseStarted = false;
            MessageCompletionSource = new TaskCompletionSource<ResponseCode>();
            Errors.Clear();
            Response.Clear();
            OnPrepareMessage();
        }
        protected virtual void OnPrepareMessage() { }
        public void BuildMessage()
        {
            OnBuildMessage();
        }
        protected virtual void OnBuildMessage()
        {
            // The trimmed text is both sent and used to recognise the end-of-reply line, so the
            // two must match.
            CommandTextToSend = CommandText.Trim();
        }
        public bool ProcessLine(string line)
        {
            HasResponseStarted = true;

            // An error line is recorded even when it also ends the reply, so HasErrors is already
            // true when the finish code is chosen.
            var hasResponseErrored = HasResponseErrored(line);

            if (hasResponseErrored)
            {
                var error = ErrorGeneral.Parse(line);
                Errors.Add(error);
            }

            if (HasResponseFinished(line))
            {                
                // The result is Faulted if the reply ends with !Failed or if any !Error line
                // arrived up to and including this one; otherwise it is Success.
                var code = (line.StartsWith("!Failed") || HasErrors) ? ResponseCode.Faulted : ResponseCode.Success;

                Completed(code);
                
                return true;
            }

            // Error lines are consumed here and never added to Response.
            if (hasResponseErrored)
            {
                return true;
            }

            return OnProcessLine(line);
        }
        /// <summary>
        /// Comment lines that do not end the reply return false and stay out of Response; every
        /// other line is stored.
        /// </summary>
        protected virtual bool OnProcessLine(string line)
        {
            if (line.StartsWith("//"))
            {
                return false;
            }

            Response.Add(line);

            return true;
        }
        public bool HasResponseErrored(string line)
        {
            return OnHasResponseErrored(line);
        }
        protected virtual bool OnHasResponseErrored(string line)
        {
            return line.StartsWith("!Error ");
        }
        public bool HasResponseFinished(string line)
        {
            return OnHasResponseFinished(line);
        }
        protected virtual bool OnHasResponseFinished(string line)
        {
            // With CommandTextToSend "get x", lines starting "!Done get x", "!Failed get x" or "//
            // get x" end the reply.
            return line.StartsWith("!Done " + CommandTextToSend) || line.StartsWith("!Failed " + CommandTextToSend) || line.StartsWith("// " + CommandTextToSend);
        }
        public Task<ResponseCode> WaitAsync()
        {
            // Returns the task from the latest PrepareMessage, so the caller must prepare before
            // waiting.
            return MessageCompletionSource.Task;
        }
        public void Completed(ResponseCode responseCode)
        {
            ResponseCode = responseCode;
            // SetResult throws if the task is already complete, so Completed may run only once per
            // PrepareMessage.
            MessageCompletionSource.SetResult(responseCode);
        }
        /// <summary>
        /// Scans the stored lines in order and returns the first whose extracted name equals
        /// propertyName exactly. Lines that cannot be parsed are skipped, and value stays null on a
        /// miss.
        /// </summary>
        public bool TryGetValue(string propertyName, out string value, bool usePropertyFullPath = true)
        {
            value = null;
            foreach (var line in Response)
            {
                string propName = string.Empty;
                string propValue = string.Empty;

                if (StringExtensions.TryExtractPropertyValue(line, out propName, out propValue, usePropertyFullPath))
                {
                    if (propName == propertyName)
                    {
                        value = propValue;
                        return true;
                    }
                }
            }
            return false;
        }
        public string GetValue(string propertyName, bool usePropertyFullPath = true)
        {
            if (TryGetValue(propertyName, out string value, usePropertyFullPath))
            {
                return value;
            }
            // The exception text includes the sent command through ToString.
            throw new Exception($"Could not read {propertyName} from response {this}!");
        }

        public override string ToString()
        {
            return CommandTextToSend;
        }
    }
}
