/*
 * Observable list of JKMessage that tracks unsaved changes with one flag: any add, remove, replace
 * or clear sets it, and saving or loading JSON clears it.
 */
using System.Collections.ObjectModel;
using System.Linq;
using TallaZa.JKMailEditor.Strategy;
using Newtonsoft.Json;

namespace TallaZa.JKMailEditor.Library
{
    /// <summary>
    /// Stores JKMessage in collection and serializes/deserializes for GUI and JSON use.
    /// </summary>
    public class JKMessageCollection : ObservableCollection<JKMessage>
    {
        private bool modified;

        public bool WasCollectionModified { get { return modified; } }

        public JKMessageCollection()
        {
            // Runs before the handler is attached, so the starting blank message does not mark the
            // collection modified.
            Initialize();
            CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(JKMessageCollection_CollectionChanged);
        }

        /// <summary>
        /// Initializes blank message in the collection.
        /// </summary>
        public void Initialize()
        {
            this.Clear();
            Add(new JKMessage());
        }

        public string SerializeJsonArray()
        {
            modified = false;
            return JsonConvert.SerializeObject(this.ToArray<JKMessage>());
        }

        public void DeserializeJsonArray(string json)
        {
            JKMessage[] messages = (JKMessage[])JsonConvert.DeserializeObject(json, typeof(JKMessage[]));
            // An empty array leaves the current messages in place.
            if (messages.Length > 0)
            {
                this.Clear();
                foreach (JKMessage message in messages)
                {
                    this.Add(message);
                }
            }
            // Cleared after the adds, since each Add raised CollectionChanged and set the flag.
            modified = false;
        }

        /// <summary>
        /// Lets callers mark edits made inside a message's properties, which raise no
        /// CollectionChanged.
        /// </summary>
        public void AlertCollectionOfExternalChange()
        {
            modified = true;
        }

        private void JKMessageCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            modified = true;
        }
    }
}
