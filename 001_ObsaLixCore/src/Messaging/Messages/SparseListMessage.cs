/*
 * Keeps reply lines that begin with the command text with every "()" removed; for example,
 * "A.List()" accepts lines that start with "A.List".
 */
using System;


namespace ObsaLix.Core.Messaging.Messages
{
    public class SparseListMessage : CommandMessage
    {
        protected override bool OnProcessLine(string message)
        {
            var responseLead = CommandTextToSend.Replace("()", "");
            if (message.StartsWith(responseLead))
            {
                Response.Add(message);
                return true;
            }
            return false;
        }
    }
}
