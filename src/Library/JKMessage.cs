/*
 * Plain data record for one mail entry, whose JsonProperty names set the lowercase keys used when
 * JKMessageCollection writes and reads the file.
 */
using Newtonsoft.Json;
using System.Linq;

namespace TallaZa.JKMailEditor.Library
{
    /// <summary>
    /// Text box class for storing data from the editor
    /// </summary>
    public class JKMessage
    {
        [JsonProperty(propertyName:"sender")]
        public string Sender { get; set; }
        [JsonProperty(propertyName: "subject")]
        public string Subject { get; set; }
        [JsonProperty(propertyName: "message")]
        public string Message { get; set; }
        [JsonProperty(propertyName: "attachment")]
        public string Attachment { get; set; }
        [JsonProperty(propertyName: "trigger")]
        public string Trigger { get; set; }
        [JsonProperty(propertyName: "flag")]
        public string Flag { get; set; }
        [JsonProperty(propertyName: "imgName")]
        public string ImgName { get; set; }
        [JsonProperty(propertyName: "imgIndex")]
        public int ImgIndex { get; set; }

        /// <summary>
        /// The "0" defaults for attachment, trigger and flag match the JsonString of ANone, TNone
        /// and Always, so a new message starts with no attachment, no trigger and the Always flag.
        /// </summary>
        public JKMessage() : this
            ("Insert From", "Insert Subject", "Message Goes Here", "0", "0", "0", "", 0) { }

        public JKMessage(string sender, string subject, string message, string attachment, string trigger, string flag, string imgName, int imgIndex)
        {
            Sender = sender;
            Subject = subject;
            Message = message;
            Attachment = attachment;
            Trigger = trigger;
            Flag = flag;
            ImgName = imgName;
            ImgIndex = imgIndex;
        }

        /// <summary>
        /// The subject is the message's text form, so anything that lists messages through ToString
        /// shows their subjects.
        /// </summary>
        public override string ToString()
        {
            return this.Subject;
        }
    }
}
