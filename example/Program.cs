/*
 * Runs one editor session from the command line and returns 0 on success, 1 when a file operation
 * throws IOException, or 2 for a bad command. It first loads the mail file found from the working
 * directory, or from the root command's directory, and creates a one-message file when nothing
 * loaded. Adding and listing both go through the shared editor message, so arguments and stored
 * codes use the editor's own encoding.
 */
using System;
using System.IO;
using TallaZa.JKMailEditor.Library;

namespace TallaZa.JKMailEditor.Example
{
    /// <summary>
    /// Does the editor window's part from the command line: opens the mail file of the project
    /// root, adds or removes a message, saves and lists every message decoded.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            try
            {
                JKMailUtility utility = new JKMailUtility();
                // The result is kept so that a missing file can be created further down; the root
                // command replaces it with the load from the new root.
                bool loaded = utility.SetUpPath(Environment.CurrentDirectory);
                string command = args.Length > 0 ? args[0] : "";

                if (args.Length == 2 && command == "root")
                {
                    utility.SetRootDirectory(args[1]);
                    loaded = utility.TryLoadFile();
                }
                else if (args.Length > 0 && !(args.Length == 7 && command == "add") && !(args.Length == 2 && command == "remove"))
                {
                    // Reached for any other command or argument count, including root with a wrong
                    // count; running with no arguments skips this check and only lists the
                    // messages.
                    Console.WriteLine("Usage: JKMailEditorExample [root <dir> | add <sender> <subject> <message> <attachment> <trigger> <flag> | remove <index>]");
                    return 2;
                }

                if (!loaded)
                {
                    // InitializeCollection runs before SaveToJSON because it creates the file on
                    // disk, and SaveToJSON throws IOException when the file is missing.
                    utility.InitializeCollection();
                    utility.SaveToJSON();
                    Console.WriteLine("Created " + utility.DataFilePath);
                }

                JKEditorMessage editor = JKEditorMessage.CurrentMessage;
                if (command == "add")
                {
                    // The new message goes to the end of the collection, so the last index is the
                    // one that SaveToMessage fills in below.
                    utility.AddNewJKMessage();
                    editor.LoadFromMessage(new JKMessage(args[1], args[2], args[3], args[4], args[5], args[6], "", 0));
                    editor.SaveToMessage(utility.MessageCollection[utility.MessageCollection.Count - 1]);
                    utility.SaveToJSON();
                }
                else if (command == "remove")
                {
                    utility.RemoveJKMessage(int.Parse(args[1]));
                    utility.SaveToJSON();
                }

                Console.WriteLine(utility.DataFilePath);
                for (int i = 0; i < utility.MessageCollection.Count; i++)
                {
                    // Loading decodes the stored codes into fields. For example, trigger
                    // "v,3,10,2" lists as trigger 2 ID 3 value 10 operator 2.
                    editor.LoadFromMessage(utility.MessageCollection[i]);
                    Console.WriteLine(i + ": " + editor.Subject + " | from " + editor.Sender + " | " + editor.Message);
                    Console.WriteLine("   attachment " + editor.AttachmentType + " value " + editor.AttachmentValue);
                    Console.WriteLine("   trigger " + editor.TriggerType + " ID " + editor.TriggerID + " value " + editor.TriggerValue +
                        " operator " + editor.TriggerOperatorType + " script " + editor.TriggerScriptText);
                    Console.WriteLine("   flag " + editor.FlagType + " switch " + editor.FlagSwitchID + " variable " + editor.FlagVariableID +
                        " operator " + editor.FlagOperatorType + " value " + editor.FlagValue + " script " + editor.FlagScriptText);
                }
                return 0;
            }
            catch (IOException e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
