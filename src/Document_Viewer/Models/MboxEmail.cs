/*
 * Plain data holder for one parsed email. Every string property starts non-null, Subject starts as
 * a placeholder, and IsRead starts true.
 */
using System;
using System.Collections.Generic;

namespace Document_Viewer.Models
{
    public class MboxEmail
    {
        public int Index { get; set; }
        public string From { get; set; } = string.Empty;
        public string To { get; set; } = string.Empty;
        public string Cc { get; set; } = string.Empty;
        public string Subject { get; set; } = "(no subject)";
        public string Date { get; set; } = string.Empty;
        public string MessageId { get; set; } = string.Empty;
        public string ContentType { get; set; } = string.Empty;
        public string Body { get; set; } = string.Empty;
        public List<string> Attachments { get; set; } = new();
        /// <summary>
        /// This flag is set separately from Attachments, and nothing here keeps the two in step.
        /// </summary>
        public bool HasAttachment { get; set; }
        public bool IsRead { get; set; } = true;
        public string Priority { get; set; } = string.Empty;
    }
}
