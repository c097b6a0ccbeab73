using TallaZa.JKMailEditor.Library;
using System;

namespace TallaZa.JKMailEditor.Strategy
{
    /// <summary>
    /// Anything with a difference between save/load data but no local settings
    /// </summary>
    public class FlagGeneralStrategy : GeneralStrategy
    {
        /// <summary>
        /// One builder per strategy instance is reused across calls, so a strategy is not safe to
        /// use from two threads at once and each result must be taken before the next call.
        /// </summary>
        protected System.Text.StringBuilder sb;

        public FlagGeneralStrategy(JKMessageType type) : base(type)
        {
            sb = new System.Text.StringBuilder();
        }
        /// <summary>
        /// Create JSON string for override method.
        /// </summary>
        public override string GenerateJSONString(JKEditorMessage message)
        {
            // Clearing first keeps output from a previous message from leaking into this one.
            sb.Clear();
            // The type code always comes first, so a Variable flag yields e.g. "v,12,1,5": code,
            // variable ID, operator, value.
            sb.Append(Type.JsonString);
            GenerateFlagString(message);
            return sb.ToString();
        }
        /// <summary>
        /// Read file string for easy conversion to JKEditorMessage
        /// </summary>
        public override void ReadJSONString(JKEditorMessage destination, string source)
        {
            try 
            {
                // The type index is set before parsing, so a failure below still leaves the reset
                // to the fallback call in the catch.
                destination.FlagType = Type.Index;
                ReadFlagString(destination, source.Split(jsonDelimiter));
            }
            catch (Exception)
            {
                // Any parse failure, such as too few fields, falls back to the Always flag, which
                // sets the flag type to 0 and reads nothing further.
                JKMessageType.Always.JSONStrategy.ReadJSONString(destination, JKMessageType.Always.JsonString);
            }
        }
        /// <summary>
        /// When overriden, override method will create JSON string for editor message.
        /// </summary>
        protected virtual void GenerateFlagString(JKEditorMessage message) { }
        /// <summary>
        /// When overriden, override method will read JSON string and save relevant data into JKEditor message
        /// for editor to load.
        /// </summary>
        protected virtual void ReadFlagString(JKEditorMessage message, string[] flagList) { }
    }

    /// <summary>
    /// Stores the script text after the type code; the text itself may contain commas, so reading
    /// it back relies on BuildScriptFromJson.
    /// </summary>
    public class ScriptFlagStrategy : FlagGeneralStrategy
    {
        public ScriptFlagStrategy(JKMessageType type) : base(type) { }

        protected override void GenerateFlagString(JKEditorMessage message)
        {
            sb.Append(jsonDelimiter);
            sb.Append(message.FlagScriptText);
        }
        protected override void ReadFlagString(JKEditorMessage message, string[] flagList)
        {
            // Receives every comma-split piece, including the type code at index 0.
            message.FlagScriptText = message.BuildScriptFromJson(flagList);
        }
    }

    public class SwitchFlagStrategy : FlagGeneralStrategy
    {
        public SwitchFlagStrategy(JKMessageType type) : base(type) { }

        protected override void GenerateFlagString(JKEditorMessage message)
        {
            sb.Append(jsonDelimiter);
            sb.Append(message.FlagSwitchID);
        }
        protected override void ReadFlagString(JKEditorMessage message, string[] flagList)
        {
            // Index 0 is the type code, so the switch ID is the second field; a missing field
            // throws and falls back to Always.
            message.FlagSwitchID = flagList[1];
        }
    }


    /// <summary>
    /// Anything with a difference between save/load data but no local settings
    /// </summary>
    public class TriggerGeneralStrategy : GeneralStrategy
    {
        /// <summary>
        /// Same reused builder rule as the flag strategies.
        /// </summary>
        protected System.Text.StringBuilder sb;

        public TriggerGeneralStrategy(JKMessageType type) : base(type)
        {
            sb = new System.Text.StringBuilder();
        }
        /// <summary>
        /// Create JSON string for override method.
        /// </summary>
        public override string GenerateJSONString(JKEditorMessage message)
        {
            sb.Clear();
            sb.Append(Type.JsonString);
            GenerateTriggerString(message);
            return sb.ToString();
        }
        /// <summary>
        /// Read file string for easy conversion to JKEditorMessage
        /// </summary>
        public override void ReadJSONString(JKEditorMessage destination, string source)
        {
            try 
            {
                // Set before parsing so the catch can override it with TNone on failure.
                destination.TriggerType = Type.Index;
                ReadTriggerString(destination, source.Split(jsonDelimiter));
            }
            catch (Exception)
            {
                // On malformed input the trigger resets to TNone, which only sets the trigger type
                // to 0.
                JKMessageType.TNone.JSONStrategy.ReadJSONString(destination, JKMessageType.TNone.JsonString);
            }
        }
        /// <summary>
        /// When overriden, override method will create JSON string for editor message.
        /// </summary>
        protected virtual void GenerateTriggerString(JKEditorMessage message)
        {
            // Default layout is "code,ID", for example "s,7" for a switch trigger with ID 7.
            sb.Append(jsonDelimiter);
            sb.Append(message.TriggerID);
        }
        /// <summary>
        /// When overriden, override method will read JSON string and save relevant data into JKEditor message
        /// for editor to load.
        /// </summary>
        protected virtual void ReadTriggerString(JKEditorMessage message, string[] triggerList)
        {
            // Field 1 holds the ID; subclasses that call this keep that position fixed.
            message.TriggerID = triggerList[1];
        }
    }

    /// <summary>
    /// Anything with a difference between save/load data but no local settings
    /// </summary>
    public class AttachmentGeneralStrategy : GeneralStrategy
    {
        public AttachmentGeneralStrategy(JKMessageType type) : base(type) { }

        /// <summary>
        /// Create JSON string for override method.
        /// </summary>
        public override string GenerateJSONString(JKEditorMessage message)
        {
            // Uses a local builder, so unlike the flag and trigger strategies this one carries no
            // state between calls.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(Type.JsonString);
            // No delimiter: the value follows the one-character type code directly, so gold 100
            // becomes "g100".
            sb.Append(GenerateAttachmentString(message));
            return sb.ToString();
        }
        /// <summary>
        /// Read file string for easy conversion to JKEditorMessage
        /// </summary>
        public override void ReadJSONString(JKEditorMessage destination, string source)
        {
            try 
            {
                destination.AttachmentType = Type.Index;
                // Drops exactly the first character, which only works because every attachment
                // code is one character long; an empty source throws and falls back.
                destination.AttachmentValue = source.Substring(1);
            }
            catch (Exception)
            {
                // ANone's strategy ignores its source and only sets the attachment type to 0.
                JKMessageType.ANone.JSONStrategy.ReadJSONString(destination, JKMessageType.ANone.JsonString);
            }
        }
        /// <summary>
        /// When overriden, override method will create JSON string for editor message.
        /// </summary>
        protected virtual string GenerateAttachmentString(JKEditorMessage message)
        {
            return message.AttachmentValue.ToString();
        }
    }

    /// <summary>
    /// Contains the basic method templates for JKMessage Types
    /// </summary>
    public abstract class GeneralStrategy
    {
        protected JKMessageType Type; //Need reference when building JSON strings 
        /// <summary>
        /// Shared by all field layouts; values containing a comma will split into extra fields on
        /// read.
        /// </summary>
        protected readonly char jsonDelimiter = ',';

        /// <summary>
        /// Create JSON string for override method.
        /// </summary>
        public abstract string GenerateJSONString(JKEditorMessage message);
        /// <summary>
        /// Read file string for easy conversion to JKEditorMessage
        /// </summary>
        public abstract void ReadJSONString(JKEditorMessage destination, string source);

        public GeneralStrategy(JKMessageType type)
        {
            Type = type;
        }
    }

    public class NoAttachmentStrategy : AttachmentGeneralStrategy
    {
        public NoAttachmentStrategy(JKMessageType type) : base(type) { }

        protected override string GenerateAttachmentString(JKEditorMessage message)
        {
            // ANone writes only its code "0", with nothing after it.
            return "";
        }
        public override void ReadJSONString(JKEditorMessage destination, string source)
        {
            // Ignores the source entirely, so the stored attachment value is left as it was.
            destination.AttachmentType = Type.Index;
        }
    }

    public class NoTriggerStrategy : TriggerGeneralStrategy
    {
        public NoTriggerStrategy(JKMessageType type) : base(type) { }

        /// <summary>
        /// Writes only "0", with no ID field.
        /// </summary>
        protected override void GenerateTriggerString(JKEditorMessage message) { }
        public override void ReadJSONString(JKEditorMessage destination, string source)
        {
            // Leaves any trigger ID already on the message untouched.
            destination.TriggerType = Type.Index;
        }
    }

    public class ScriptTriggerStrategy : TriggerGeneralStrategy
    {
        public ScriptTriggerStrategy(JKMessageType type) : base(type) { }

        protected override void GenerateTriggerString(JKEditorMessage message)
        {
            sb.Append(jsonDelimiter);
            sb.Append(message.TriggerScriptText);
        }
        protected override void ReadTriggerString(JKEditorMessage message, string[] triggerList)
        {
            message.TriggerScriptText = message.BuildScriptFromJson(triggerList);
        }
    }

    public class VariableFlagStrategy : FlagGeneralStrategy
    {
        public VariableFlagStrategy(JKMessageType type) : base(type) { }

        protected override void GenerateFlagString(JKEditorMessage message)
        {
            sb.Append(jsonDelimiter);
            sb.Append(message.FlagVariableID);
            sb.Append(jsonDelimiter);
            sb.Append(message.FlagOperatorType);
            sb.Append(jsonDelimiter);
            sb.Append(message.FlagValue);
        }
        protected override void ReadFlagString(JKEditorMessage message, string[] flagList)
        {
            // Layout is "v,ID,operator,value", the reverse order of the variable trigger's value
            // and operator.
            message.FlagVariableID = flagList[1];
            // A non-numeric operator becomes 0 instead of failing the whole read.
            message.FlagOperatorType = int.TryParse(flagList[2], out int i) ? i : 0;
            message.FlagValue = flagList[3];
        }
    }
    public class VariableTriggerStrategy : TriggerGeneralStrategy
    {
        public VariableTriggerStrategy(JKMessageType type) : base(type) { }

        protected override void GenerateTriggerString(JKEditorMessage message)
        {
            // Keeps the ID at field 1 so the base reader can parse it.
            base.GenerateTriggerString(message); // Generates ID
            sb.Append(jsonDelimiter);
            sb.Append(message.TriggerValue);
            sb.Append(jsonDelimiter);
            sb.Append(message.TriggerOperatorType);
        }
        protected override void ReadTriggerString(JKEditorMessage message, string[] triggerList)
        {
            base.ReadTriggerString(message, triggerList); // Reads ID
            // The trigger layout is "v,ID,value,operator", e.g. "v,3,10,2"; keep it in step with
            // GenerateTriggerString.
            message.TriggerValue = triggerList[2];
            message.TriggerOperatorType = int.TryParse(triggerList[3], out int i) ? i : 0;
        }
    }
}
