// BestHTTP stand-in: PlatformSupport's NotifyCollectionChangedEventArgs, the event data of its collection-changed delegates.
using System;

namespace PlatformSupport.Collections.Specialized
{
	public class NotifyCollectionChangedEventArgs : EventArgs
	{
		public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action)
		{
			Action = action;
		}

		public NotifyCollectionChangedAction Action { get; private set; }
	}
}
