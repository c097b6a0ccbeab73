/*
 * Exercises the mail utility against throwaway project roots in the temp folder, each holding a
 * data/Mail.json file or none. The tests check how the stored root and the path passed to
 * SetUpPath pick the file that loads, and which empty or missing files raise IOException. They
 * also pin the exact JSON that SaveToJSON writes, and how adding, removing or an outside change
 * mark the collection modified until the next save.
 */
using System.IO;
using TallaZa.JKMailEditor.Library;
using Xunit;

// The RootDirectory setting is one saved value shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TallaZa.JKMailEditor.Tests
{
    public class MailUtilityTests
    {
        /// <summary>
        /// The file's layout: camelCase keys, codes as strings and imgIndex as a number.
        /// </summary>
        private const string TwoMessages =
            "[{\"sender\":\"Ann\",\"subject\":\"First\",\"message\":\"m1\",\"attachment\":\"g100\",\"trigger\":\"0\",\"flag\":\"0\",\"imgName\":\"\",\"imgIndex\":0}," +
            "{\"sender\":\"Bob\",\"subject\":\"Second\",\"message\":\"m2\",\"attachment\":\"0\",\"trigger\":\"s,7\",\"flag\":\"n\",\"imgName\":\"face\",\"imgIndex\":2}]";

        /// <summary>
        /// Makes a unique root with a data folder. A null argument writes no Mail.json, and an
        /// empty string writes an empty one.
        /// </summary>
        private static string NewRoot(string mailJson)
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(root, "data"));
            if (mailJson != null)
            {
                File.WriteAllText(Path.Combine(root, "data", "Mail.json"), mailJson);
            }
            return root;
        }

        [Fact]
        public void SetUpPathOpensTheProjectsMailFile()
        {
            string root = NewRoot(TwoMessages);
            JKMailUtility utility = new JKMailUtility();
            // Clearing the stored root lets SetUpPath fall back to the path passed in.
            utility.SetRootDirectory("");

            Assert.True(utility.SetUpPath(root));
            Assert.Equal(new[] { "First", "Second" }, new[] { utility.MessageCollection[0].Subject, utility.MessageCollection[1].Subject });
            Assert.Equal("face", utility.MessageCollection[1].ImgName);
            Assert.False(utility.WasCollectionModified);

            // The root stored by the load above wins over the path passed in.
            JKMailUtility again = new JKMailUtility();
            Assert.True(again.SetUpPath(NewRoot(null)));
            Assert.Equal(2, again.MessageCollection.Count);

            utility.SetRootDirectory("");
            // With no stored root and no Mail.json under the given path, SetUpPath returns false
            // instead of throwing.
            Assert.False(utility.SetUpPath(NewRoot(null)));

            utility.SetRootDirectory(NewRoot(""));
            // The stored root now points at an empty Mail.json, which raises IOException even
            // though the path passed in holds a valid file.
            Assert.Throws<IOException>(() => utility.SetUpPath(root));
        }

        [Fact]
        public void SetRootDirectorySwitchesProject()
        {
            JKMailUtility utility = new JKMailUtility();
            utility.SetRootDirectory(NewRoot("[{\"sender\":\"A\",\"subject\":\"Old\",\"message\":\"\",\"attachment\":\"0\",\"trigger\":\"0\",\"flag\":\"0\",\"imgName\":\"\",\"imgIndex\":0}]"));
            Assert.True(utility.TryLoadFile());

            string second = NewRoot(TwoMessages);
            utility.SetRootDirectory(second);
            // Loading from the new root replaces the collection: two messages, not three.
            Assert.True(utility.TryLoadFile());
            Assert.Equal(2, utility.MessageCollection.Count);
            Assert.Equal("Second", utility.MessageCollection[1].Subject);
            Assert.StartsWith(second, utility.DataFilePath);
        }

        [Fact]
        public void InitializeCollectionStartsANewMailFile()
        {
            string root = NewRoot(null);
            JKMailUtility utility = new JKMailUtility();
            utility.SetRootDirectory(root);

            // InitializeCollection starts one default message and also creates the file that
            // SaveToJSON needs.
            utility.InitializeCollection();
            Assert.Single(utility.MessageCollection);
            Assert.True(File.Exists(Path.Combine(root, "data", "Mail.json")));

            utility.SaveToJSON();
            JKMailUtility reader = new JKMailUtility();
            reader.SetRootDirectory(root);
            Assert.True(reader.TryLoadFile());
            Assert.Equal("Insert Subject", reader.MessageCollection[0].Subject);
        }

        [Fact]
        public void SaveToJSONWritesTheFileFormat()
        {
            string root = NewRoot(TwoMessages);
            JKMailUtility utility = new JKMailUtility();
            utility.SetRootDirectory(root);
            utility.TryLoadFile();

            utility.MessageCollection[0].Subject = "Changed";
            utility.SaveToJSON();
            string saved = File.ReadAllText(Path.Combine(root, "data", "Mail.json"));
            // Keys are written in this fixed order with no spacing; only the first object is
            // compared.
            Assert.StartsWith("[{\"sender\":\"Ann\",\"subject\":\"Changed\",\"message\":\"m1\",\"attachment\":\"g100\",\"trigger\":\"0\",\"flag\":\"0\",\"imgName\":\"\",\"imgIndex\":0}", saved);

            utility.SetRootDirectory(NewRoot(null));
            // The new root has no Mail.json, so saving throws IOException instead of creating the
            // file.
            Assert.Throws<IOException>(() => utility.SaveToJSON());
        }

        [Fact]
        public void AddAndRemoveMarkTheCollectionModifiedUntilSaved()
        {
            JKMailUtility utility = new JKMailUtility();
            utility.SetRootDirectory(NewRoot(TwoMessages));
            utility.TryLoadFile();

            Assert.True(utility.AddNewJKMessage());
            Assert.True(utility.WasCollectionModified);
            // The new message is appended after the two loaded ones and has the default subject.
            Assert.Equal("Insert Subject", utility.MessageCollection[2].Subject);
            utility.SaveToJSON();
            Assert.False(utility.WasCollectionModified);

            Assert.True(utility.RemoveJKMessage(0));
            Assert.True(utility.WasCollectionModified);
            Assert.Equal("Second", utility.MessageCollection[0].Subject);
            utility.SaveToJSON();
            Assert.False(utility.WasCollectionModified);

            // A change signalled through the collection itself also marks the utility modified.
            utility.MessageCollection.AlertCollectionOfExternalChange();
            Assert.True(utility.WasCollectionModified);
        }
    }
}
