/*
 * Checks the shared editor message against stored messages: loading decodes the attachment,
 * trigger and flag codes into fields, saving encodes them back, and edits count as unsaved until
 * saved. Each theory row sets one code, reads the decoded fields by reflection and then compares
 * every saved field. A malformed code must therefore both decode to type 0 and save as "0".
 */
using System.Collections.Generic;
using TallaZa.JKMailEditor.Library;
using Xunit;

namespace TallaZa.JKMailEditor.Tests
{
    public class EditorMessageTests
    {
        [Theory]
        // One row a strategy class, scripts with no comma, then malformed codes that fall back to type 0.
        [InlineData(0, "g100", "AttachmentType=1;AttachmentValue=100", "g100")]
        [InlineData(0, "0", "AttachmentType=0", "0")]
        [InlineData(1, "0", "TriggerType=0", "0")]
        [InlineData(1, "s,7", "TriggerType=1;TriggerID=7", "s,7")]
        [InlineData(1, "v,3,10,2", "TriggerType=2;TriggerID=3;TriggerValue=10;TriggerOperatorType=2", "v,3,10,2")]
        [InlineData(1, "j,a,b", "TriggerType=4;TriggerScriptText=a,b", "j,a,b")]
        [InlineData(2, "n", "FlagType=3", "n")]
        [InlineData(2, "s,10", "FlagType=1;FlagSwitchID=10", "s,10")]
        [InlineData(2, "v,10,1,30", "FlagType=2;FlagVariableID=10;FlagOperatorType=1;FlagValue=30", "v,10,1,30")]
        [InlineData(2, "j,a,b", "FlagType=4;FlagScriptText=a,b", "j,a,b")]
        [InlineData(1, "j,doSomething()", "TriggerType=4;TriggerScriptText=doSomething()", "j,doSomething()")]
        [InlineData(2, "j,doSomething()", "FlagType=4;FlagScriptText=doSomething()", "j,doSomething()")]
        [InlineData(0, "x5", "AttachmentType=0", "0")]
        [InlineData(1, "v,3", "TriggerType=0", "0")]
        [InlineData(2, "v,1", "FlagType=0", "0")]
        public void LoadDecodesAndSaveEncodesTheCodes(int part, string code, string fields, string written)
        {
            // part: 0 attachment, 1 trigger, 2 flag; the other two codes stay "0".
            string[] codes = { "0", "0", "0" };
            codes[part] = code;
            JKEditorMessage editor = JKEditorMessage.CurrentMessage;
            // CurrentMessage is one shared instance, so each test loads a message first to replace
            // whatever an earlier test left in it.
            editor.LoadFromMessage(new JKMessage("Ann", "Hi", "Body", codes[0], codes[1], codes[2], "face", 1));

            foreach (string field in fields.Split(';'))
            {
                // The split stops at the first '=', so any later '=' stays part of the expected
                // value.
                string[] nameValue = field.Split(new[] { '=' }, 2);
                // Comparing ToString results lets one string column hold the expected value of
                // every property.
                Assert.Equal(nameValue[1], typeof(JKEditorMessage).GetProperty(nameValue[0]).GetValue(editor).ToString());
            }

            JKMessage saved = new JKMessage();
            editor.SaveToMessage(saved);
            // Only the tested part expects its written form. The image name and index must pass
            // through unchanged, with ImgIndex 1 saved as "1".
            codes[part] = written;
            Assert.Equal(new[] { "Ann", "Hi", "Body", codes[0], codes[1], codes[2], "face", "1" },
                new[] { saved.Sender, saved.Subject, saved.Message, saved.Attachment, saved.Trigger, saved.Flag, saved.ImgName, saved.ImgIndex.ToString() });
        }

        [Fact]
        public void EditsCountAsUnsavedUntilSaved()
        {
            JKMessage stored = new JKMessage();
            JKEditorMessage editor = JKEditorMessage.CurrentMessage;
            editor.LoadFromMessage(stored);
            List<string> raised = new List<string>();
            // The handler records each notification name so that the test can check that setting
            // Subject raises PropertyChanged.
            editor.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

            editor.Subject = "New subject";
            // Modified is checked only after WasMessageModified has compared the editor's fields
            // with the stored message.
            editor.WasMessageModified(stored);
            Assert.True(editor.Modified);
            Assert.Equal("Subject", raised[0]);

            editor.SaveToMessage(stored);
            Assert.False(editor.Modified);
            Assert.Equal("New subject", stored.Subject);
            // After SaveToMessage the stored message matches the editor, so comparing again finds
            // no change.
            editor.WasMessageModified(stored);
            Assert.False(editor.Modified);
        }
    }
}
