/*
 * Holds the editable state of one mail message, exposes it through change-notifying properties,
 * and shares one lazily created instance through CurrentMessage. LoadFromMessage copies a
 * JKMessage's fields. It then picks a JKMessageType for each of the Attachment, Trigger and Flag
 * strings by the string's first character, and that type's ReadFromJSON fills the editable fields
 * from the whole string. SaveToMessage goes the other way: it first rebuilds those three strings
 * from the chosen type indices, then writes everything back. WasMessageModified compares the
 * current values with a JKMessage and sets Modified from the result.
 */
using System;
using System.ComponentModel;
using System.Text;

namespace TallaZa.JKMailEditor.Library
{
	public class JKEditorMessage : INotifyPropertyChanged
	{
		/// <summary>
		/// Created on the first read of CurrentMessage and then returned on every later read.
		/// </summary>
		private static JKEditorMessage currentMessage;
		private bool isCurrentMessageModified;
		/// <summary>
		/// Encoded forms written to and read from JKMessage; the "0" initial values never survive,
		/// because the constructor's ClearFields sets all three to "".
		/// </summary>
		private string Attachment = "0";
		private string Trigger = "0";
		private string Flag = "0";
		private string _sender;
		private string _subject;
		private string _message;
		private int _attachmentType;
		private string _attachmentValue;
		private int _triggerType;
		private string _triggerScript;
		private string _triggerID;
		private int _triggerOperator;
		private string _triggerValue;
		private int _flagType;
		private string _flagScript;
		private string _flagSwitchID;
		private string _flagVariableID;
		private int _flagOperator;
		private string _flagValue;
		private int imgIndex;
		private string imgName = "";

		public static JKEditorMessage CurrentMessage
		{
			get
			{
				if (currentMessage == null)
				{
					currentMessage = new JKEditorMessage();
				}
				return currentMessage;
			}
		}

		/// <summary>
		/// Set to false at the end of SaveToMessage and LoadFromMessage, and recomputed by
		/// WasMessageModified; the other setters never change it.
		/// </summary>
		public bool Modified
		{
			get { return isCurrentMessageModified; }
			set
			{
				isCurrentMessageModified = value;
				NotifyPropertyChanged("Modified");
			}
		}

		public string Sender
		{
			get { return _sender; }
			set
			{
				_sender = value;
				NotifyPropertyChanged("Sender");
			}
		}

		public string Subject
		{
			get { return _subject; }
			set
			{
				_subject = value;
				NotifyPropertyChanged("Subject");
			}
		}

		public string Message
		{
			get { return _message; }
			set
			{
				_message = value;
				NotifyPropertyChanged("Message");
			}
		}

		public int AttachmentType
		{
			get { return _attachmentType; }
			set
			{
				_attachmentType = value;
				NotifyPropertyChanged("AttachmentType");
			}
		}

		public string AttachmentValue
		{
			get { return _attachmentValue; }
			set
			{
				_attachmentValue = value;
				NotifyPropertyChanged("AttachmentValue");
			}
		}

		public int TriggerType
		{
			get { return _triggerType; }
			set
			{
				_triggerType = value;
				NotifyPropertyChanged("TriggerType");
			}
		}

		public string TriggerScriptText
		{
			get { return _triggerScript; }
			set
			{
				_triggerScript = value;
				NotifyPropertyChanged("TriggerScriptText");
			}
		}

		public string TriggerID
		{
			get { return _triggerID; }
			set
			{
				_triggerID = value;
				NotifyPropertyChanged("TriggerID");
			}
		}

		public int TriggerOperatorType
		{
			get { return _triggerOperator; }
			set
			{
				_triggerOperator = value;
				NotifyPropertyChanged("TriggerOperatorType");
			}
		}

		public string TriggerValue
		{
			get { return _triggerValue; }
			set
			{
				_triggerValue = value;
				NotifyPropertyChanged("TriggerValue");
			}
		}

		public int FlagType
		{
			get { return _flagType; }
			set
			{
				_flagType = value;
				NotifyPropertyChanged("FlagType");
			}
		}

		public string FlagScriptText
		{
			get { return _flagScript; }
			set
			{
				_flagScript = value;
				NotifyPropertyChanged("FlagScriptText");
			}
		}

		public string FlagSwitchID
		{
			get { return _flagSwitchID; }
			set
			{
				_flagSwitchID = value;
				NotifyPropertyChanged("FlagSwitchID");
			}
		}

		public string FlagVariableID
		{
			get { return _flagVariableID; }
			set
			{
				_flagVariableID = value;
				NotifyPropertyChanged("FlagVariableID");
			}
		}

		public int FlagOperatorType
		{
			get { return _flagOperator; }
			set
			{
				_flagOperator = value;
				NotifyPropertyChanged("FlagOperatorType");
			}
		}

		public string FlagValue
		{
			get { return _flagValue; }
			set
			{
				_flagValue = value;
				NotifyPropertyChanged("FlagValue");
			}
		}

		public string ImgName
		{
			get
			{
				return imgName;
			}

			set
			{
				imgName = value;
				NotifyPropertyChanged("ImgName");
			}
		}

		public int ImgIndex
		{
			get
			{
				return imgIndex;
			}

			set
			{
				imgIndex = value;
				NotifyPropertyChanged("ImgIndex");
			}
		}

		/// <summary>
		/// ClearFields runs through the property setters, so each field raises PropertyChanged, but
		/// nothing can be subscribed yet at this point.
		/// </summary>
		public JKEditorMessage()
		{
			ClearFields();
		}

		/// <summary>
		/// The three encoded strings are regenerated before copying, so the message gets the
		/// current type and field edits rather than whatever was last loaded.
		/// </summary>
		public void SaveToMessage(JKMessage message)
		{
			AttachmentModified();
			TriggerModified();
			FlagModified();

			message.Subject = Subject;
			message.Sender = Sender;
			message.Message = Message;
			message.Attachment = Attachment;
			message.Trigger = Trigger;
			message.Flag = Flag;
			message.ImgName = ImgName;
			message.ImgIndex = ImgIndex;

			Modified = false;
		}

		public void LoadFromMessage(JKMessage other)
		{
			// Clearing first means any editable field the chosen type's ReadFromJSON leaves alone
			// starts empty or zero instead of keeping the previous message's value.
			ClearFields();

			Subject = other.Subject;
			Sender = other.Sender;
			Message = other.Message;
			Attachment = other.Attachment;
			Trigger = other.Trigger;
			Flag = other.Flag;
			ImgIndex = other.ImgIndex;
			ImgName = other.ImgName;

			// Attachment, Trigger and Flag must each hold at least one character, since
			// Substring(0, 1) throws on an empty string; the first character selects the type.
			JKMessageType attachment = JKMessageType.FromJson(JKMessageType.AttachmentTypes, Attachment.Substring(0, 1));
			attachment.ReadFromJSON(this, Attachment);

			JKMessageType trigger = JKMessageType.FromJson(JKMessageType.TriggerTypes, Trigger.Substring(0, 1));
			trigger.ReadFromJSON(this, Trigger);

			JKMessageType flag = JKMessageType.FromJson(JKMessageType.FlagTypes, Flag.Substring(0, 1));
			flag.ReadFromJSON(this, Flag);

			Modified = false;
		}

		/// <summary>
		/// The encoding is left to the given type, which reads what it needs from this instance.
		/// </summary>
		private string GenerateJSONString(JKMessageType Type)
		{
			return Type.GenerateJSONString(this);
		}

		/// <summary>
		/// AttachmentType is used as an index into AttachmentTypes; the same pattern holds for the
		/// trigger and flag methods below.
		/// </summary>
		public void AttachmentModified()
		{
			Attachment = GenerateJSONString(JKMessageType.FromIndex(JKMessageType.AttachmentTypes, AttachmentType));
		}

		public void TriggerModified()
		{
			Trigger = GenerateJSONString(JKMessageType.FromIndex(JKMessageType.TriggerTypes, TriggerType));
		}

		public void FlagModified()
		{
			Flag = GenerateJSONString(JKMessageType.FromIndex(JKMessageType.FlagTypes, FlagType));
		}

		/// <summary>
		/// Attachment, Trigger and Flag are compared in encoded form, so edits to their typed
		/// fields count only after the matching *Modified method has rebuilt the string. The
		/// compared fields here must be non-null, as Equals is called on them.
		/// </summary>
		public void WasMessageModified(JKMessage other)
		{
			Modified = !(Subject.Equals(other.Subject) && Sender.Equals(other.Sender) &&
						  Message.Equals(other.Message) && Attachment.Equals(other.Attachment) &&
						  Trigger.Equals(other.Trigger) && Flag.Equals(other.Flag) &&
						  ImgName.Equals(other.ImgName) && ImgIndex == other.ImgIndex);
		}

		/// <summary>
		/// Joins items from index 1 onward with commas. For {"x","y","z"} it gives "y,z"; for
		/// {"x","y"} it gives "y".
		/// </summary>
		public string BuildScriptFromJson(string[] triggerList)
		{
			// An array of zero or one item yields "", because nothing is appended unless Length >
			// 1.
			StringBuilder Script = new StringBuilder();
			if (triggerList.Length > 1)
			{
				Script.Append(triggerList[1]);
				for (int i = 2; i < triggerList.Length; i++)
				{
					Script.Append("," + triggerList[i]);
				}
			}
			return Script.ToString();
		}

		/// <summary>
		/// Every field is reset through its property, so each one raises a notification; Modified
		/// is not touched here.
		/// </summary>
		private void ClearFields()
		{
			Subject = "";
			Sender = "";
			Message = "";
			Attachment = "";
			Trigger = "";
			Flag = "";
			AttachmentType = 0;
			AttachmentValue = "";
			TriggerType = 0;
			TriggerScriptText = "";
			TriggerID = "";
			TriggerOperatorType = 0;
			TriggerValue = "";
			FlagType = 0;
			FlagScriptText = "";
			FlagSwitchID = "";
			FlagVariableID = "";
			FlagOperatorType = 0;
			FlagValue = "";
			ImgName = "";
			ImgIndex = 0;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The event is raised only when at least one handler is attached; the argument names the
		/// property that changed.
		/// </summary>
		protected void NotifyPropertyChanged(String propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
