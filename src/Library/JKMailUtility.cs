/*
 * Holds the editor's message list and moves it between memory and a JSON file whose path is built
 * from the library settings. SetUpPath fills in a default root only when none is stored, then
 * loads through TryLoadFile. TryLoadFile persists the settings and replaces the collection's
 * contents. SaveToJSON rewrites a file that must already exist, which InitializeCollection
 * provides by resetting to one blank message and creating an empty file.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace TallaZa.JKMailEditor.Library
{
    /// <summary>
    /// Parses data from JKMailSystem file, stores read data into JKEditorMessages to display
    /// </summary>
    public class JKMailUtility
    {
        /// <summary>
        /// Built on each read, so a root changed through SetRootDirectory or SetUpPath takes effect
        /// at once; root R and mail file M give R\M.
        /// </summary>
        public string DataFilePath { get { return JKMailEditorLibrarySettings.Default.RootDirectory + @"\" + JKMailEditorLibrarySettings.Default.MailFile; } }
        public JKMessageCollection MessageCollection { get; }
        public bool WasCollectionModified { get { return MessageCollection.WasCollectionModified; } }

        public JKMailUtility()
        {
            MessageCollection = new JKMessageCollection();
        }

        private string LoadFile(Stream stream)
        {
            using (StreamReader reader = new StreamReader(stream))
            {
                var file = reader.ReadToEnd();
                Debug.WriteLine("FileRead");
                reader.Close();

                return file;
            }
        }

        public void SaveToJSON()
        {
            // FileMode.Truncate below fails on a missing file, so a data file must have been
            // created first, for example by InitializeCollection.
            if (!File.Exists(DataFilePath))
            {
                throw new IOException("File not created!");
            }

            using (StreamWriter file = new StreamWriter(File.Open(DataFilePath, FileMode.Truncate)))
            {
                // Serializing also clears the collection's modified flag.
                file.WriteLine(MessageCollection.SerializeJsonArray());
                file.Flush();
                file.Close();
            }
        }

        public void CreateDataFile()
        {
            Directory.CreateDirectory(JKMailEditorLibrarySettings.Default.RootDirectory + "\\data");
            // File.Create makes the file, or empties an existing one; disposing the returned
            // stream releases the handle so later opens of the same path do not fail.
            File.Create(DataFilePath).Dispose();
        }

        public bool SetUpPath(string DefaultPath)
        {
            if (string.IsNullOrEmpty(JKMailEditorLibrarySettings.Default.RootDirectory))
            {
                JKMailEditorLibrarySettings.Default.RootDirectory = DefaultPath;
            }

            return TryLoadFile();
        }

        public bool TryLoadFile()
        {
            if (File.Exists(DataFilePath))
            {
                using (FileStream fStream = new FileStream(DataFilePath, FileMode.Open, FileAccess.Read))
                {
                    string file = LoadFile(fStream);

                    // A file created by CreateDataFile but never saved is empty and reaches the
                    // throw below.
                    if (!string.IsNullOrEmpty(file))
                    {
                        JKMailEditorLibrarySettings.Default.Save();
                        MessageCollection.DeserializeJsonArray(file);
                        return true;
                    }
                    throw new IOException("File was empty or read failed!");
                }
            }
            return false;
        }

        public void SetRootDirectory(string selectedPath)
        {
            JKMailEditorLibrarySettings.Default.RootDirectory = selectedPath;
        }

        public void InitializeCollection()
        {
            MessageCollection.Initialize();
            CreateDataFile();
        }

        public bool AddNewJKMessage()
        {
            MessageCollection.Add(new JKMessage());
            return true;
        }

        public bool RemoveJKMessage(int index)
        {
            MessageCollection.RemoveAt(index);
            return true;
        }
    }
}
