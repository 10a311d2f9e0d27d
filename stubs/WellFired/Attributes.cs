// Stand-in for uSequencer's event attributes (WellFired): the menu path, shown name and hidden duration of an event type.
using System;

namespace WellFired
{
	[AttributeUsage(AttributeTargets.Class)]
	public class USequencerEventAttribute : Attribute
	{
		public string EventPath { get; private set; }

		public USequencerEventAttribute(string eventPath)
		{
			EventPath = eventPath;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class USequencerFriendlyNameAttribute : Attribute
	{
		public string FriendlyName { get; private set; }

		public USequencerFriendlyNameAttribute(string friendlyName)
		{
			FriendlyName = friendlyName;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class USequencerEventHideDurationAttribute : Attribute
	{
	}
}
