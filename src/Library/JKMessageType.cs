/*
 * Defines three fixed families of five message types each, for attachments, triggers and flags.
 * Each type pairs a short code string with an index and a strategy instance created for it.
 * FromJson and FromIndex pick a type from one family, falling back to that family's first member.
 * GenerateJSONString and ReadFromJSON hand an editor message to that type's strategy, which writes
 * or parses its encoded field.
 */
using TallaZa.JKMailEditor.Strategy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TallaZa.JKMailEditor.Library
{
    public class JKMessageType
    {
        /// <summary>
        /// The specific string that will be parsed into the code block reading mail file.
        /// </summary>
        public readonly string JsonString;

        /// <summary>
        /// Console Commands Plugin Picks action based on index 
        /// </summary>
        public readonly int Index;

        /// <summary>
        /// Created once in the constructor with this type passed in, so the strategy can write
        /// Type.JsonString and set Type.Index on the message.
        /// </summary>
        public readonly GeneralStrategy JSONStrategy;

        #region HELPER METHODS

        /// <summary>
        /// Converts string into closest relative attachment type
        /// </summary>
        public static JKMessageType FromJson(IEnumerable<JKMessageType> types, string json)
        {
            // Codes repeat across families ("0", "s", "v", "j"), so the family passed in decides
            // the result; FromJson(TriggerTypes, "v") gives TVariable, while an unknown code gives
            // TNone. An empty sequence makes First throw.
            return types.FirstOrDefault(s => s.JsonString.Equals(json)) ?? types.First();
        }

        /// <summary>
        /// Converts JSON index back into attachment type
        /// </summary>
        public static JKMessageType FromIndex(IEnumerable<JKMessageType> types, int i)
        {
            // FromIndex(FlagTypes, 3) gives Never, and an index of 7 gives Always.
            return types.FirstOrDefault(s => s.Index == i) ?? types.First();
        }

        #endregion

        #region STATIC MEMBERS

        /// <summary>
        /// Each family lists its types in index order 0 to 4, and its first member is the fallback
        /// for both lookups.
        /// </summary>
        public static IEnumerable<JKMessageType> AttachmentTypes { get { yield return ANone; yield return Gold; yield return Weapon; yield return Armor; yield return Item; } }
        public static IEnumerable<JKMessageType> TriggerTypes { get { yield return TNone; yield return TSwitch; yield return TVariable; yield return Common; yield return TScript; } }
        public static IEnumerable<JKMessageType> FlagTypes { get { yield return Always; yield return FSwitch; yield return FVariable; yield return Never; yield return FScript; } }

        //Attachments
        public static readonly JKMessageType ANone = new JKMessageType("0", 0, typeof(NoAttachmentStrategy));
        public static readonly JKMessageType Gold = new JKMessageType("g", 1, typeof(AttachmentGeneralStrategy));
        public static readonly JKMessageType Weapon = new JKMessageType("w", 2, typeof(AttachmentGeneralStrategy));
        public static readonly JKMessageType Armor = new JKMessageType("a", 3, typeof(AttachmentGeneralStrategy));
        public static readonly JKMessageType Item = new JKMessageType("i", 4, typeof(AttachmentGeneralStrategy));
        // Triggers
        public static readonly JKMessageType TNone = new JKMessageType("0", 0, typeof(NoTriggerStrategy));
        public static readonly JKMessageType TSwitch = new JKMessageType("s", 1, typeof(TriggerGeneralStrategy));
        public static readonly JKMessageType TVariable = new JKMessageType("v", 2, typeof(VariableTriggerStrategy));
        public static readonly JKMessageType Common = new JKMessageType("c", 3, typeof(TriggerGeneralStrategy));
        public static readonly JKMessageType TScript = new JKMessageType("j", 4, typeof(ScriptTriggerStrategy));
        // Flags
        public static readonly JKMessageType Always = new JKMessageType("0", 0, typeof(FlagGeneralStrategy));
        public static readonly JKMessageType FSwitch = new JKMessageType("s", 1, typeof(SwitchFlagStrategy));
        public static readonly JKMessageType FVariable = new JKMessageType("v", 2, typeof(VariableFlagStrategy));
        public static readonly JKMessageType Never = new JKMessageType("n", 3, typeof(FlagGeneralStrategy));
        public static readonly JKMessageType FScript = new JKMessageType("j", 4, typeof(ScriptFlagStrategy));

        #endregion


        private JKMessageType(string jsonString, int index, Type strategyType)
        {
            JsonString = jsonString;
            Index = index;
            // Each strategy type needs a constructor taking a JKMessageType, since Activator
            // passes this instance to it.
            JSONStrategy = Activator.CreateInstance(strategyType, new object[] { this }) as GeneralStrategy;
        }

        public bool Equals(JKMessageType other)
        {
            return JsonString.Equals(other.JsonString) && Index == other.Index;
        }

        /// <summary>
        /// FVariable encodes FlagVariableID 5, FlagOperatorType 1 and FlagValue 10 as "v,5,1,10",
        /// and Gold encodes attachment value 100 as "g100".
        /// </summary>
        public string GenerateJSONString(JKEditorMessage message)
        {
            return JSONStrategy.GenerateJSONString(message);
        }

        /// <summary>
        /// On a parse error the strategies fall back to their family's none or Always type rather
        /// than throwing.
        /// </summary>
        public void ReadFromJSON(JKEditorMessage destination, string source)
        {
            JSONStrategy.ReadJSONString(destination, source);
        }
    }
}
